/*
 * Three factories fill a popup's fields. A price confirmation sets the price, texts and action;
 * NoYes leaves the price at 0. A transaction error sets only a localized title and the error's
 * localizedDescription, leaving action null.
 */
using System;

/// <summary>
/// What a popup shows, and what its confirm or Yes button does.
/// </summary>
public class PopupDataModel
{
	public string title;
	public string message;
	public int price;
	public Action action;

	public static PopupDataModel PriceConfirmationPopUp(int price, string title, string message, Action onConfirm)
	{
		return new PopupDataModel { price = price, title = title, message = message, action = onConfirm };
	}

	public static PopupDataModel NoYes(string title, string message, Action onYes)
	{
		return new PopupDataModel { title = title, message = message, action = onYes };
	}

	public static PopupDataModel IxdalorTransactionError(Ixdalor.Error error)
	{
		return new PopupDataModel
		{
			title = "ui_transaction_error_title".Localize("Transaction failed"),
			message = error.localizedDescription
		};
	}
}
