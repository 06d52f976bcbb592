/*
 * Drives the shop through simulated taps and checks the rendered screen text and the saved items
 * after each purchase. Each test starts a fresh game on its own prefs file, and OpenShop and Tap
 * run one frame after a tap and return the screen snapshot that the assertions search. The billing
 * store and the AdSwitcher remove-ads flag are static, so Dispose puts them back after every test
 * and the next test does not inherit a paying store or a set flag.
 */
using System;
using Main.Game;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace OneLine.Tests
{
    public class ShopTests : IDisposable
    {
        /// <summary>A billing service that pays for everything: the tests' own.</summary>
        class PayingStore : BillingStore
        {
            /// <summary>
            /// Answers every payment as successful, so each purchase made while this store is
            /// installed completes.
            /// </summary>
            public override bool Pay(ProductDefinition product) => true;
        }

        public void Dispose()
        {
            // The default store does not pay, which is the store the unpaid-purchase test relies
            // on.
            UnityPurchasing.Store = new BillingStore();
            AdSwitcher.HasRemoveAdsItem = false;
        }

        static string OpenShop()
        {
            // A frame runs after the tap so the state change and redraw are done before the Shop
            // check and the snapshot.
            EngineLoop.Tap("OnShopButtonClick");
            EngineLoop.Frame();
            Assert.True(SceneData.IsGameState(SceneData.GameState.Shop));
            return EngineLoop.Show();
        }

        static string Tap(string button)
        {
            EngineLoop.Tap(button);
            EngineLoop.Frame();
            return EngineLoop.Show();
        }

        [Fact]
        public void TheListOffersThePackAndRemoveAdsUntilTheyAreOwned()
        {
            TestGame.Start();
            var screen = OpenShop();
            // Prices and counts show up in double quotes in the snapshot, which is why they are
            // matched with their quotes.
            foreach (var text in new[] { "CompletePackButton", "\"$7.99\"", "RemoveAdsButton", "FreeHintButton", "HintItemButton#3", "\"10 hints\"", "\"$0.99\"" })
            {
                Assert.Contains(text, screen);
            }
            // the best-value badge: on the biggest pack alone
            Assert.Equal(screen.IndexOf("batch"), screen.LastIndexOf("batch"));
            // The badge also has to come after the third hint button, not merely appear once.
            Assert.True(screen.IndexOf("batch") > screen.IndexOf("HintItemButton#3"));

            // Saved explicitly so the owned pack is on the prefs file that the restart reads back.
            ItemPersistanceInfo.Instance.AddCompletePackItem();
            ItemPersistanceInfo.Instance.Save();
            TestGame.Restart();
            screen = OpenShop();
            // Owning the complete pack hides both its own button and the remove-ads button, while
            // the hint packs stay on offer.
            Assert.DoesNotContain("CompletePackButton", screen);
            Assert.DoesNotContain("RemoveAdsButton", screen);
            Assert.Contains("HintItemButton#3", screen);
        }

        [Fact]
        public void AnUnpaidPurchaseChangesNothingAndShowsTheErrorDialogInTheShopAlone()
        {
            TestGame.Start();
            var items = ItemPersistanceInfo.Instance;
            var hints = items.HintItemCount;
            // A failed purchase started outside the shop shows no error dialog.
            IAPManager.Instance.Purchase("hint_10");
            Assert.DoesNotContain("Purchase error", EngineLoop.Show());

            OpenShop();
            Assert.Contains("Purchase error", Tap("HintItemButton#1"));
            // The pack purchase also fails, and the checks below show that neither failure granted
            // hints, the pack or ad removal.
            Tap("CompletePackButton");
            Assert.Equal(hints, items.HintItemCount);
            Assert.False(items.HasCompletePackItem);
            Assert.False(items.IsAdsRemoved);
        }

        [Fact]
        public void APaidPurchaseGivesWhatItsCategorySays()
        {
            TestGame.Start();
            UnityPurchasing.Store = new PayingStore();
            OpenShop();
            var items = ItemPersistanceInfo.Instance;
            var hints = items.HintItemCount;

            // The second hint pack adds 30, and the new total appears quoted on the refreshed
            // screen.
            Assert.Contains("\"" + (hints + 30) + "\"", Tap("HintItemButton#2"));

            var master = IAPManager.Instance.IAPItemMaster;
            IAPManager.Instance.Purchase(master.SelectLevelUnlockItemId(0, 2).IdUnityIAP);
            IAPManager.Instance.Purchase(master.SelectLevelUnlockItemId(1, 3).IdUnityIAP);
            Assert.True(PersistanceInfoHelper.CanPlayLevel(0, 2));
            Assert.True(PersistanceInfoHelper.CanPlayLevel(1, 3));
            // An unlock item opens only its own level and stage, so stage 3 of level 0 stays
            // locked after buying stage 2.
            Assert.False(PersistanceInfoHelper.CanPlayLevel(0, 3));

            var screen = Tap("RemoveAdsButton");
            // Remove-ads sets both the saved item flag and the static AdSwitcher flag.
            Assert.True(items.HasRemoveAdsItem && AdSwitcher.HasRemoveAdsItem);
            Assert.DoesNotContain("RemoveAdsButton", screen);
            Assert.Contains("CompletePackButton", screen);

            // Cleared so that the check after the pack purchase shows the pack itself turns ads
            // off.
            AdSwitcher.HasRemoveAdsItem = false;
            screen = Tap("CompletePackButton");
            Assert.DoesNotContain("CompletePackButton", screen);
            Assert.Contains("50 hints were added", screen);
            // The pack's 50 hints come on top of the earlier 30, giving the starting count plus
            // 80.
            Assert.Contains("\"" + (hints + 80) + "\"", screen);
            Assert.True(AdSwitcher.HasRemoveAdsItem);
            Assert.True(PersistanceInfoHelper.CanPlayLevel(0, 9));

            // Restarting without the quit-time save shows the purchases were already written to
            // the prefs file when they were made.
            TestGame.Restart(false);
            items = ItemPersistanceInfo.Instance;
            Assert.Equal(hints + 80, items.HintItemCount);
            Assert.True(items.HasCompletePackItem && items.HasRemoveAdsItem);
            Assert.True(items.HasLevelUnLockItem(0, 2) && items.HasLevelUnLockItem(1, 3));
        }

        [Fact]
        public void TheFreeHintByVideoGivesOneHintAndItsDialog()
        {
            TestGame.Start();
            OpenShop();
            var hints = ItemPersistanceInfo.Instance.HintItemCount;
            var screen = Tap("FreeHintButton");
            Assert.Contains("Hint get!", screen);
            // One hint is added, and the new count is shown next to the "Hint get!" dialog.
            Assert.Contains("\"" + (hints + 1) + "\"", screen);
            TestGame.Restart();
            Assert.Equal(hints + 1, ItemPersistanceInfo.Instance.HintItemCount);
        }

        [Fact]
        public void RestoreHidesItsButtonAndIsSaved()
        {
            TestGame.Start();
            OpenShop();
            // After the restore tap the restore button is gone from the screen.
            Assert.DoesNotContain("OnRestoreClick", Tap("OnRestoreClick"));
            Tap("OnCloseClick");
            // Closing the shop returns to the Home state.
            Assert.True(SceneData.IsGameState(SceneData.GameState.Home));
            TestGame.Restart();
            Assert.True(ItemPersistanceInfo.Instance.IsRestored);
        }
    }
}
