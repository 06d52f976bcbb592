/*
 * Shows a daily bonus button in one of two forms, driven by DailyBonusManager: an "On" button when
 * the bonus can be claimed and an "Off" button with a countdown while waiting. Awake hides both
 * buttons and clears the text. Start copies the manager's current time and state, then subscribes
 * to its update events so later changes arrive through SetTimeText and SetState. While the
 * component is enabled, a coroutine punches the On button's scale every seven seconds if a bonus
 * is available. Clicking On grants one hint, saves, checks out the bonus and shows the bonus
 * dialog.
 */
using System.Collections;
using DG.Tweening;
using Main.Game;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ログインボーナスボタンのコントローラークラス
/// </summary>
public class DailyBonusButtonController : MonoBehaviour
{
    private static readonly string dateTimeFormat = "{0:D2}:{1:D2}:{2:D2}";

    [SerializeField]
    Button On;

    [SerializeField]
    Button Off;

    [SerializeField]
    Text OffText;

    DailyBonusManager manager;

    /// <summary>
    /// One WaitForSeconds instance is cached and yielded on every loop pass, so no new wait object
    /// is created each cycle.
    /// </summary>
    readonly WaitForSeconds WaitSeconds = new WaitForSeconds(7.0f);

    RectTransform onButtonTransform;

    DailyBonusManager.State currentState;

    Tweener doPunchScale;

    private void Awake()
    {
        onButtonTransform = On.transform as RectTransform;
        On.SetActive(false);
        Off.SetActive(false);
        OffText.text = string.Empty;
    }

    private void Start()
    {
        manager = DailyBonusManager.Instance;

        SetTimeText(manager.SecTimeUntilNextLoginBonus);
        SetState(manager.CurrentState);

        manager.OnUpdateState += SetState;
        manager.OnUpdateTime += SetTimeText;

        On.onClick.AddListener(() =>
        {
            ItemPersistanceInfo itemInfo = ItemPersistanceInfo.Instance;
            itemInfo.AddHintItem(1); // ボーナスで1ヒント加算
            itemInfo.Save();
            DailyBonusManager.Instance.CheckOutBonus();
            SceneData.DialogManager.ShowDailyBonusDialog();
            HapticFeedback.Generate(Haptic.FeedBackType.NortificationSuccess);
            GAWrapper.LogDailyBonusEvent();
        });
    }

    private void OnEnable()
    {
        // The coroutine is started by name so that OnDisable can stop it by the same name.
        StartCoroutine("RepeatAnimate");
    }

    private void OnDisable()
    {
        StopCoroutine("RepeatAnimate");
    }

    IEnumerator RepeatAnimate()
    {
        while (true)
        {
            if (currentState == DailyBonusManager.State.EnableBonus)
            {
                Animate();
            }
            yield return WaitSeconds;
        }
    }

    private void Animate()
    {
        // The previous punch is killed and the scale is reset to one before each new punch.
        // Without this, a punch from SetState overlapping one from the coroutine could leave the
        // button at a scale other than one.
        doPunchScale.Kill(false);
        onButtonTransform.localScale = Vector3.one;
        doPunchScale = onButtonTransform.DOPunchScale(
        new Vector3(0.5f, 0.5f), 0.8f, 6, 0.2f);
    }

    private void SetTimeText(double? doubleTimeSec)
    {
        // A null time means there is no countdown, so the label is blanked.
        if (!doubleTimeSec.HasValue)
        {
            OffText.text = string.Empty;
            return;
        }
        // The cast drops fractional seconds. Hours are not wrapped at 24. For example, 3725.9
        // becomes 3725, which gives hour 1, minute 62 % 60 = 2 and second 5, shown as "01:02:05".
        var intTimeSec = (int)doubleTimeSec.Value;
        var hour = intTimeSec / 3600;
        var minute = intTimeSec / 60 % 60;
        var second = intTimeSec % 60;
        OffText.text = string.Format(dateTimeFormat, hour, minute, second);
    }

    public void SetState(DailyBonusManager.State state)
    {
        currentState = state;
        switch (state)
        {
            case DailyBonusManager.State.None:
                {
                    On.SetActive(false);
                    Off.SetActive(false);
                    break;
                }
            case DailyBonusManager.State.EnableBonus:
                {
                    On.SetActive(true);
                    Off.SetActive(false);

                    // Animates right away on entering this state instead of waiting up to seven
                    // seconds for the next coroutine pass.
                    Animate();
                    break;
                }
            case DailyBonusManager.State.Wait:
                {
                    On.SetActive(false);
                    Off.SetActive(true);
                    break;
                }
        }
    }
}
