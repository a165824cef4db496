/*
 * Tests for IxdalorBankHelper, the native array factories and IxdalorLogger. The bank tests pass
 * callbacks that append into a per-test list, then compare that list and the captured console
 * against expected values. The native tests build array structs in unmanaged memory and read them
 * back through the factories. Every constructor that calls Unity.Start begins unpaid, with an
 * empty console.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Ixdalor;
using IxdalorTools;
using Xunit;

public class BankHelperTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so this list starts empty and records callback
	/// values in the order they arrive.
	/// </summary>
	readonly List<object> answers = new List<object>();

	public BankHelperTests()
	{
		// Resets BankDebit.pays to false and clears the console, so results from earlier tests
		// cannot leak in.
		Unity.Start();
	}

	[Fact]
	public void GetCurrencyBalanceHandsTheBanksBalance()
	{
		IxdalorBankHelper.GetCurrencyBalance(amount => answers.Add(amount));

		// The expected element is a boxed int 0, so the balance must come back as an int, not a
		// long or double.
		Assert.Equal(new object[] { 0 }, answers);
	}

	[Fact]
	public void GetASCitemsHandsTheItems()
	{
		IxdalorBankHelper.GetASCitems((ok, items) => answers.Add(ok + " " + items[0].itemId));

		Assert.Equal(new object[] { "True asc_100" }, answers);
	}

	[Fact]
	public void PurchaseASCAnswersFalseWhileUnpaidAndTrueWhenPaid()
	{
		ItemData item = new ItemData { itemId = "asc_100", name = "100 ASC" };
		// pays is still false here, which gives the first false.
		IxdalorBankHelper.PurchaseASC(item, ok => answers.Add(ok));
		BankDebit.pays = true;
		// After pays is set, the same item purchase answers true, giving the order false then
		// true.
		IxdalorBankHelper.PurchaseASC(item, ok => answers.Add(ok));

		Assert.Equal(new object[] { false, true }, answers);
	}

	[Fact]
	public void GiftASCAnswersFalseForAnUnknownCode()
	{
		IxdalorBankHelper.GiftASC("UNKNOWN", ok => answers.Add(ok));

		Assert.Equal(new object[] { false }, answers);
		// The failure only shows in the console, so the log line is checked alongside the false
		// answer.
		Assert.Contains("Error: Ixdalor Bank: Purchase failed with code 20003!", Unity.console.ToString());
	}

	[Fact]
	public void ContinueTransactionAnswersFalseWhileUnpaidTrueWhenPaidAndNothingWhenTheGetFails()
	{
		IxdalorBankHelper.ContinueTransaction("t-1", ok => answers.Add(ok));
		// A null id makes the get fail, which logs 20002 and never calls back, so only two answers
		// reach the list.
		IxdalorBankHelper.ContinueTransaction(null, ok => answers.Add(ok));
		BankDebit.pays = true;
		IxdalorBankHelper.ContinueTransaction("t-1", ok => answers.Add(ok));

		Assert.Equal(new object[] { false, true }, answers);
		Assert.Contains("Getting transaction failed with code 20002", Unity.console.ToString());
	}
}

public class NativeDataTests
{
	/// <summary>
	/// An array struct as the native side lays it out: refcount, native ref, length, elements.
	/// </summary>
	static IntPtr Array(int length, IntPtr elements)
	{
		// Integer_Array's layout is used for every factory below, with only length and elements
		// set.
		IntPtr array = Marshal.AllocHGlobal(32);
		Marshal.StructureToPtr(new Integer_Array { length = length, elements = elements }, array, false);
		return array;
	}

	static IntPtr Bytes(byte[] bytes)
	{
		IntPtr memory = Marshal.AllocHGlobal(bytes.Length);
		Marshal.Copy(bytes, 0, memory, bytes.Length);
		return memory;
	}

	[Fact]
	public void NumberAndBoolArraysBecomeLists()
	{
		// Little-endian ints: 7,0,0,0 reads as 7, and FE,FF,FF,FF is the two's-complement form of
		// -2.
		IntPtr integers = Bytes(new byte[] { 7, 0, 0, 0, 0xFE, 0xFF, 0xFF, 0xFF });
		IntPtr doubles = Bytes(BitConverter.GetBytes(1.5));
		// Any nonzero byte reads as true, so 2 becomes true just like 1.
		IntPtr bools = Bytes(new byte[] { 1, 0, 2 });

		Assert.Equal(new[] { 7, -2 }, Integer_Array.Factory(Array(2, integers)));
		Assert.Equal(new[] { 1.5 }, Double_Array.Factory(Array(1, doubles)));
		Assert.Equal(new[] { true, false, true }, Bool_Array.Factory(Array(3, bools)));
	}

	[Fact]
	public void StringArraysReadEachCStringAndLeaveOutNullStrings()
	{
		// The elements are native pointers, 8 bytes apart on this 64-bit machine.
		IntPtr records = Marshal.AllocHGlobal(64);
		// The null terminator ends the C string, and é checks that the bytes are decoded as UTF-8.
		IntPtr hello = Bytes(Encoding.UTF8.GetBytes("héllo\0"));
		Marshal.StructureToPtr(new CString { c_str = hello }, records, false);
		// The second record starts 32 bytes on and holds a null pointer, which the factory skips,
		// leaving one string.
		Marshal.StructureToPtr(new CString { c_str = IntPtr.Zero }, records + 32, false);
		IntPtr elements = Bytes(new byte[2 * IntPtr.Size]);
		Marshal.WriteIntPtr(elements, 0, records);
		Marshal.WriteIntPtr(elements, IntPtr.Size, records + 32);

		Assert.Equal(new[] { "héllo" }, String_Array.Factory(Array(2, elements)));
		// StringFactory reads a single record directly, without the array wrapper.
		Assert.Equal("héllo", String_Array.StringFactory(records));
	}

	[Fact]
	public void AZeroLengthOrNullBufferGivesAnEmptyList()
	{
		IntPtr buffer = Bytes(new byte[8]);

		Assert.Empty(Integer_Array.Factory(Array(0, buffer)));
		// The length is 1 here, but the null elements pointer still gives an empty list.
		Assert.Empty(Double_Array.Factory(Array(1, IntPtr.Zero)));
		Assert.Empty(Bool_Array.Factory(Array(0, buffer)));
		Assert.Empty(String_Array.Factory(Array(2, IntPtr.Zero)));
	}

	[Fact]
	public void TextdataMakesSureTheNativePluginExists()
	{
		new TextdataEntry();

		Assert.NotNull(NDKPlugin.instance);
	}
}

public class LoggerTests
{
	public LoggerTests()
	{
		Unity.Start();
	}

	[Fact]
	public void LogsWithPrefixesAndStaysSilentWhenDisabled()
	{
		IxdalorLogger.log("ready");
		IxdalorLogger.exceptionLog("boom");
		IxdalorLogger.LoggingEnabled = false;
		IxdalorLogger.log("hidden");
		IxdalorLogger.exceptionLog("hidden");
		// LoggingEnabled is static, so it is switched back on for the tests that run after this
		// one.
		IxdalorLogger.LoggingEnabled = true;

		Assert.Equal("MBUnityLogger[Log]: ready\nMBUnityLogger[GameException]: boom\n", Unity.console.ToString());
	}
}
