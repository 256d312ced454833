/*
 * Represents a life-purchase request that carries one optional request token string and converts
 * it to and from JSON. The token and its flag are set together by Parse or SetRequestToken_.
 * ToJsonObject adds the key only when the flag is set, so a fresh request serializes as an empty
 * object.
 */
using UnityEngine;
using Boomlagoon.JSON;

namespace LifeBuy{
public class Request
{
	public Request(){}


	//=================================
	// requestToken
	//=================================

	private string			requestToken_;
	private bool			requestTokenOutput_;
	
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

		if( jsonObject.ContainsKey( "requestToken" ) )
		{

			request.requestToken_ = jsonObject.GetValue( "requestToken" ).Str;
			request.requestTokenOutput_ = true;
		}

		return request;
	}

	//=================================
	// to JSON Object
	//=================================

	public JSONObject ToJsonObject()
	{
		JSONObject rootObject = new JSONObject();

		if( requestTokenOutput_ )
		{

			rootObject.Add( "requestToken" ,  requestToken_ );
		}

		return rootObject;
	}

	//=================================
	// requestToken Getter/Setter
	//=================================

	public void SetRequestToken_( string value )
	{
		// The flag is set whatever value is passed, so the key is written even for a null or empty
		// token.
		requestTokenOutput_ = true;
		requestToken_ = value;
	}

	public string GetRequestToken_()
	{
		return requestToken_;
	}
	
}

}
