/// <summary>
/// The panels that UIManager opens; each names its entry in Resources/UIPanelType.
/// </summary>
public enum UIPanelType
{
    MainPanel,
    CustomerPanel,
    OfflineRevenuePanel,
    Loading,
    SignInRewardsPanel,
    UpgradePanel,
    SetUpPanel,
    DoubleSpeedPanel,
    DoubleGoldPanel,
    DoubleExpPanel,
    RotaryTablePanel,
    PrivacyPolicy,
    UserAgreement
}
