/*
 * Checks purchases through IAPManager against the AppStore answer. An unpaid answer followed by a
 * restore leaves both products unowned; a paid answer grants the product and saves once, and the
 * grant survives a restart. The game refuses store answers sent by console command and refuses the
 * Fuck level while the expansion is unowned.
 */
using PreviewLabs;
using UnityEngine;
using Xunit;

public class PurchaseTests
{
    [Fact]
    public void ARestoreAndAPurchaseAnsweredUnpaidLeaveBothProductsUnowned()
    {
        TestGame.Start();
        IAPManager.BuyProduct(IAPManager.EProductNames.IAP_Endless);
        TestGame.Find<BetterPanelManager>("TitlePanelManager").BringIn("Extras");
        TestGame.Find<Extras>().Restore();
        Assert.False(Stats.bOwnsEndlessExpansion);
        Assert.False(Stats.bOwnsFinalCut);
        Assert.False(IAPManager.IsProductPurchased(IAPManager.EProductNames.IAP_Endless));
    }

    [Fact]
    public void APurchaseAnsweredPaidIsAwardedAndSavedOnce()
    {
        string folder = TestGame.Start();
        AppStore.AnswerPaid(true);
        IAPManager.BuyProduct(IAPManager.EProductNames.IAP_FinalCut);
        Assert.True(Stats.bOwnsFinalCut);
        Assert.False(Stats.bOwnsEndlessExpansion);
        string saves = SaveSystem.GetString("SaveCount");
        // Buying a product already owned must not save again, so SaveCount stays the same.
        IAPManager.BuyProduct(IAPManager.EProductNames.IAP_FinalCut);
        Assert.Equal(saves, SaveSystem.GetString("SaveCount"));

        TestGame.Start(folder);
        Assert.True(Stats.bOwnsFinalCut);
    }

    [Fact]
    public void TheStartRefusesTheStoresAnswersAndTheQuestWhileTheExpansionIsUnowned()
    {
        TestGame.Start();
        string printed = TestGame.Printed(() => Program.Command("send GameManager ProductPurchased IAP_Endless"));
        Assert.Contains("! ProductPurchased: only the store sends its answers", printed);
        // Without the expansion, loading the Fuck level ends back at Title after 30 frames.
        Program.Command("load Fuck");
        TestGame.Frames(30);
        Assert.Equal("Title", Application.loadedLevelName);
    }
}
