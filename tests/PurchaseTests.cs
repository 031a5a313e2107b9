using PreviewLabs;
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
        IAPManager.BuyProduct(IAPManager.EProductNames.IAP_FinalCut);
        Assert.Equal(saves, SaveSystem.GetString("SaveCount"));

        TestGame.Start(folder);
        Assert.True(Stats.bOwnsFinalCut);
    }
}
