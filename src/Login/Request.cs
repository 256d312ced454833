/*
 * Builds the login request, which carries three optional strings: a version, an iOS device token
 * and an Android registration id, and converts them to and from JSON. Each string is stored with a
 * flag that Parse raises when the key exists and the matching setter always raises. ToJsonObject
 * writes only flagged strings, adding version, iosDeviceToken, androidRegistrationId in that
 * order. A caller can therefore send either platform token, both or neither, and no extra keys
 * appear.
 */
using UnityEngine;
using Boomlagoon.JSON;

namespace Login{
public class Request
{
	public Request(){}


	//=================================
	// version
	//=================================

	private string			version_;
	private bool			versionOutput_;

	//=================================
	// iosDeviceToken
	//=================================

	private string			iosDeviceToken_;
	private bool			iosDeviceTokenOutput_;

	//=================================
	// androidRegistrationId
	//=================================

	private string			androidRegistrationId_;
	private bool			androidRegistrationIdOutput_;
	
	//=================================
	// Parser
	//=================================

	public static Request Parse( string jsonText )
	{

		return Parse( JSONObject.Parse( jsonText ) );
	}

	public static Request Parse( JSONObject jsonObject )
	{
		Request request = new Request();

		if( jsonObject.ContainsKey( "version" ) )
		{

			// Presence of the key is the only check made before reading its value as a string.
			request.version_ = jsonObject.GetValue( "version" ).Str;
			request.versionOutput_ = true;
		}

		if( jsonObject.ContainsKey( "iosDeviceToken" ) )
		{

			request.iosDeviceToken_ = jsonObject.GetValue( "iosDeviceToken" ).Str;
			request.iosDeviceTokenOutput_ = true;
		}

		if( jsonObject.ContainsKey( "androidRegistrationId" ) )
		{

			request.androidRegistrationId_ = jsonObject.GetValue( "androidRegistrationId" ).Str;
			request.androidRegistrationIdOutput_ = true;
		}

		return request;
	}

	//=================================
	// to JSON Object
	//=================================

	public JSONObject ToJsonObject()
	{
		JSONObject rootObject = new JSONObject();

		if( versionOutput_ )
		{

			rootObject.Add( "version" ,  version_ );
		}

		if( iosDeviceTokenOutput_ )
		{

			// Each token is written independently of the other; setting one never affects whether
			// the other is emitted.
			rootObject.Add( "iosDeviceToken" ,  iosDeviceToken_ );
		}

		if( androidRegistrationIdOutput_ )
		{

			rootObject.Add( "androidRegistrationId" ,  androidRegistrationId_ );
		}

		return rootObject;
	}

	//=================================
	// version Getter/Setter
	//=================================

	public void SetVersion_( string value )
	{
		versionOutput_ = true;
		version_ = value;
	}

	public string GetVersion_()
	{
		return version_;
	}
	

	//=================================
	// iosDeviceToken Getter/Setter
	//=================================

	public void SetIosDeviceToken_( string value )
	{
		// Apart from Parse, calling a setter is the only way to get a field into the output, and
		// the flag it raises stays set.
		iosDeviceTokenOutput_ = true;
		iosDeviceToken_ = value;
	}

	public string GetIosDeviceToken_()
	{
		return iosDeviceToken_;
	}
	

	//=================================
	// androidRegistrationId Getter/Setter
	//=================================

	public void SetAndroidRegistrationId_( string value )
	{
		androidRegistrationIdOutput_ = true;
		androidRegistrationId_ = value;
	}

	public string GetAndroidRegistrationId_()
	{
		return androidRegistrationId_;
	}
	
}

}
