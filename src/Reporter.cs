/*
 * Contract for anything that takes a text message through Say.
 */
using UnityEngine;

public interface Reporter 
{
	void Say(string what);	
}
