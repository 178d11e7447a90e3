/*
 * Event argument types that each carry their own copy of some data; the changed variant also holds
 * a fingerprint string.
 */
using System;
using System.Security.Cryptography;

public class MD5ChangingEventArgs : EventArgs
{
    public readonly byte[] NewData;
    public MD5ChangingEventArgs(byte[] data)
    {
	// Copying means later changes to the caller's array do not reach the event.
	NewData = new byte[data.Length];
	for(int i = 0; i < data.Length;++i)
	{
	    NewData[i] = data[i];
	}
    }
    public MD5ChangingEventArgs(string data)
    {
	// Each char is cast to byte, keeping only its low 8 bits, so the array length equals the
	// string length.
	NewData = new byte[data.Length];
	for(int i = 0; i < data.Length;++i)
	{
	    NewData[i] = (byte)data[i];
	}
    }
}

public class MD5ChangedEventArgs : EventArgs
{
    public readonly byte[] NewData;
    public readonly string FingerPrint;
    public MD5ChangedEventArgs(byte[] data, string HashedValue)
    {
	NewData = new byte[data.Length];
	for(int i = 0; i < data.Length;++i)
	{
	    NewData[i] = data[i];
	}
	this.FingerPrint = HashedValue;
    }
    public MD5ChangedEventArgs(string data, string HashedValue)
    {
	NewData = new byte[data.Length];
	for(int i = 0; i < data.Length;++i)
	{
	    NewData[i] = (byte)data[i];
	}
	this.FingerPrint = HashedValue;
    }
}
