/*
 * An attribute that keeps the Type given to its constructor in a private field.
 */
using System;

public class MonoPInvokeCallbackAttribute : Attribute
{
	private Type type;

	public MonoPInvokeCallbackAttribute(Type t)
	{
		type = t;
	}
}
