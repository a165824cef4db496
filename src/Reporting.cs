/// <summary>
/// Logs each purchase transaction step with the state's type and local id.
/// </summary>
public static class Reporting
{
	public static void PurchaseTransactionStep(TransactionStep step, TransactionState state)
	{
		Log.Info("Purchase transaction {0}: {1} (local id {2})", state.type, step, state.uniqueLocalID);
	}
}
