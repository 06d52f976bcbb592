/*
 * Runs the shop screen. Start fills the scroll list from the IAP master and routes each button
 * click: items of category None play a rewarded video for a free hint, and all others start a
 * store purchase. Handlers on ItemPersistanceInfo events refresh the hint count, play a point
 * effect, and hide the complete-pack or remove-ads offers once they are owned. Show refreshes the
 * count, calls IAPInitializer.Initialize(true) and sets the restore label before activating the
 * screen. Closing returns to PrevState, or to Home when PrevState is None.
 */
using System;
using System.Linq;
using Main.Game;
using UnityEngine;
using UnityEngine.UI;

public class ShopRootController: MonoBehaviour
{
    [SerializeField]
    private ShopScrollViewController scroll;

    [SerializeField]
    private Text hintCount;

    [SerializeField]
    private RectTransform effectLocator;

    [SerializeField]
    private GameObject restoreButton;

    [SerializeField]
    private Text restoreButtonLabel;

    public SceneData.GameState PrevState { private get; set; }

    void Start ()
    {
        var master = IAPManager.Instance.IAPItemMaster;
        // Picks the hint product with the largest Extra as the "best" one. Last throws if the
        // master has no Hint items. Because OrderBy is stable, a tie on Extra goes to the tied
        // item that comes last in the master's order.
        var bestCode = master.Where (item => item.Category == IAPItemMaster.ItemElement.ItemCategory.Hint).OrderBy (item => item.Extra).Last ().Code;
        var itemPersistanceInfo = ItemPersistanceInfo.Instance;
        // The negated ownership flags are passed, so the complete-pack and remove-ads entries
        // depend on whether those items are already held.
        scroll.CreateList (master, bestCode, !itemPersistanceInfo.HasCompletePackItem, !itemPersistanceInfo.IsAdsRemoved);
        scroll.OnButtonClickAsObservable ().Subscribe (item => {
            if (item.Category == IAPItemMaster.ItemElement.ItemCategory.None) {
                OnFreeHintItemClick (item);
            } else {
                OnItemButtonClick (item);
            }
        });
        itemPersistanceInfo.OnHintItemCountChange += OnHintItemCountChange;
        itemPersistanceInfo.OnCompletePackItemChange += OnCompletePackItemChange;
        itemPersistanceInfo.OnRemoveAdsItemChange += OnRemoveAdsItemChange;
    }

    public void Show(bool visible)
    {
        if (visible) {
            UpdateHintCount ();

            IAPInitializer.Instance.Initialize(true);

            restoreButtonLabel.text = TextData.TextByKey (TextData.restore_button_text);
        }
        gameObject.SetActive (visible);
    }

    private void OnHintItemCountChange(bool increase)
    {
        UpdateHintCount ();
        // The effect plays on every count change; the increase flag is not checked.
        PlayPointEffetct ();
    }

    private void UpdateHintCount()
    {
        hintCount.text = ItemPersistanceInfo.Instance.HintItemCount.ToString ();
    }

    private void OnCompletePackItemChange()
    {
        scroll.HideCompletePackButton ();
        SceneData.DialogManager.ShowInfoDialogGetCompletePack ();
    }

    private void OnRemoveAdsItemChange()
    {
        scroll.HideRemoveAdsButton ();
    }

    private void OnItemButtonClick(IAPItemMaster.ItemElement itemElement)
    {
        // When IAP is not initialized, IsIAPReady already shows the error dialog and
        // re-initializes, so the purchase is simply skipped here.
        if(IsIAPReady()) {
            IAPManager.Instance.Purchase (itemElement.IdUnityIAP);
        }
    }

    private void OnFreeHintItemClick(IAPItemMaster.ItemElement itemElement)
    {
        var soundManager = SoundManager.Instance;
        // 動画広告の画面遷移で音楽が乱れるため、フェードする
        soundManager.FadeVolume (.0f, .4f);

        // Interstitial ads stay off while the video plays. The closed handler turns them back on
        // and restores the volume before checking the outcome, so this happens on failure, skip
        // and success alike.
        AdSwitcher.EnableInterstitial = false;

        // The closed handler is registered before Show so that the video's result is handled by
        // this callback.
        AdSwitcher.VideoHint.SetAdClosedHandler((config, result, isSkip)=>{
            AdSwitcher.EnableInterstitial = true;

            // フェードイン
            if(ApplicationPersistanceInfo.Instance.SoundEnable) {
                soundManager.FadeVolume (1.0f, 1.0f);
            }

            // A false result means the video could not be shown. A skipped video, checked next, is
            // logged as a failure and gives no reward.
            if (!result) {
                SceneData.DialogManager.ShowMovieNotFoundDialog(null);
                GAWrapper.LogShopEvent(GAWrapper.FakeProductIdHint1, GAWrapper.ShopLabel.failure);
                return;
            }

            if (isSkip) {
                // 動画報酬受け取りに失敗したらなにもしない
                GAWrapper.LogShopEvent(GAWrapper.FakeProductIdHint1, GAWrapper.ShopLabel.failure);
                return;
            }

            // 広告動画を見たらヒントアイテムを追加して保存する
            var itemPersistanceInfo = ItemPersistanceInfo.Instance;
            itemPersistanceInfo.AddHintItem(1);
            itemPersistanceInfo.Save();

            // The count is read after AddHintItem, so the dialog shows the total including the new
            // hint.
            SceneData.DialogManager.ShowHintGetDialog(ItemPersistanceInfo.Instance.HintItemCount, null);
            PlayPointEffetct();

            GAWrapper.LogShopEvent(GAWrapper.FakeProductIdHint1, GAWrapper.ShopLabel.success);
        });
        AdSwitcher.VideoHint.Show();
        // The tap is logged right after Show, whatever the video's later outcome.
        GAWrapper.LogShopEvent(
            GAWrapper.FakeProductIdHint1,
            GAWrapper.ShopLabel.tap);
    }

    public void OnRestoreClick()
    {
        // 処理中の振る舞いが不明なため、ボタン制御は下さない.
        if (!IsIAPReady()) return;
        IAPManager.Instance.Restore(
            (success) => {
                if(success) {
                    // On success the restore button is hidden and IsRestored is saved. On failure
                    // only the error dialog is shown and the button stays.
                    restoreButton.SetActive (false);
                    var itemPersistanceInfo = ItemPersistanceInfo.Instance;
                    itemPersistanceInfo.IsRestored = true;
                    itemPersistanceInfo.Save();
                } else {
                    SceneData.DialogManager.ShowIAPErrorDialog ();
                }
            }
        );
    }

    public void OnCloseClick () {
        // PrevState None falls back to Home.
        if (PrevState != SceneData.GameState.None) {
            SceneData.ChangeGameState (PrevState);
        } else {
            SceneData.ChangeGameState (SceneData.GameState.Home);
        }
    }

    private static bool IsIAPReady() {
        if (IAPManager.Instance.IsInitialized) {
            return true;
        } else {
            SceneData.DialogManager.ShowIAPErrorDialog ();
            // 初期化状態をリセット（広告解除以外は完了済み）
            IAPInitializer.Instance.Initialize (false);
            return false;
        }
    }

    private void PlayPointEffetct()
    {
        var effect = SceneData.PointEffect();
        // Passing false keeps the effect's local transform, so it is placed relative to
        // effectLocator.
        effect.transform.SetParent(effectLocator, false);
        var pointEffect = effect.GetComponent<PointEffect>();
        pointEffect.Color = new Color (.9f, .5f, .18f);
        pointEffect.Play(3.0f, 1.4f, true);
    }

}
