/// <summary>
/// Transaction steps: authorize, cancel and error outcomes each start their own hundreds block, and
/// later steps sit ten apart.
/// </summary>
public enum TransactionStep
{
	Begin = 0,
	StartTransactionComplete = 10,
	GetTransactionComplete = 20,
	
	// authorize
	PlayerMarkAuthorized = 100,
	AuthorizationComplete = 100 + 10,
	EndSuccess = 100 + 20,
	
	// cancel
	PlayerMarkDeclined = 200,
	EndCancelled = 200 + 10,
	
	// error
	EndError = 300,
}

public enum TransactionType 
{
	None,
	SkipRepairTime,
	SkipResearch,
	BuyEnergy,
	PromoteUnit,
	EmptyWalletDebug,
	PrizeGacha,
	PurchaseSkin,
    PickNamePayment
}
