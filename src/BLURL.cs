/*
 * Holds the server address, the endpoint paths and the query-string templates for each request,
 * and builds the shared part of a request from a filled BLSend.
 */
using UnityEngine;

public class BLURL
{
	public const string URL_ROOT					= "https://game-server.example";
	public const string URL_COMMON					= "lang={0:s}&devicetype={1:d}&userid={2:d}&sessionid={3:s}&version={4:s}";
	public const string URL_LOGIN					= "/user/login/v1.0";
	public const string URL_IAP_VERIFY				= "/goods/androidverify/v1.0";
	public const string URL_UPLOAD_TOKEN			= "/user/iospush/create/v1.0";

	public const string URL_FIELDS_COMMON			= "lang={0:s}&devicetype={1:d}&userid={2:d}&sessionid={3:s}&version={4:s}";
	public const string URL_FIELDS_LOGIN			= "country={0:s}&deviceid={1:d}&mac={2:s}&nickname={3:s}";
	public const string URL_FIELDS_UPLOAD_TOKEN		= "token={0:s}&deviceid={1:s}";
	public const string URL_FIELDS_IAP_VERIFY		= "receiptdata={0:s}&goodtype={1:d}&orderid={2:s}";

	/// <summary>
	/// Example: language en, deviceAndroid, uid 42, session abc and version 1.0 give
	/// lang=en&amp;devicetype=1&amp;userid=42&amp;sessionid=abc&amp;version=1.0. The d specifier
	/// prints the enum as its number, and only version is URL-escaped.
	/// </summary>
	public static string commonPostFields(BLSend data)
	{
		string version = WWW.EscapeURL(data.version);
		return string.Format(BLURL.URL_COMMON, data.languageCode,
			data.deviceType, data.uid, data.sessionID, version);
	}
}
