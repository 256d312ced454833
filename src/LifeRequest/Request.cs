/*
 * Models a life request: a list of numeric send ids plus an optional request token, with
 * conversion to and from JSON. The id list exists from construction, and both Parse and AddSendId_
 * append to it and raise its flag. ToJsonObject writes sendId as a JSON array when that flag is
 * set and requestToken when its own flag is set, so a request with neither serializes as an empty
 * object.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace LifeRequest{
public class Request
{
	public Request(){}


	//=================================
	// sendId
	//=================================
	private bool				sendIdOutput_;
	/// <summary>
	/// Created up front so Parse and AddSendId_ can append without a null check.
	/// </summary>
	private List<long>			sendId_ = new List<long>();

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

		if( jsonObject.ContainsKey( "sendId" ) )
		{

			JSONArray jsonArray = jsonObject.GetArray( "sendId" );
			// Only a non-null array raises the flag; an empty one still does, so an empty sendId
			// array round-trips as an empty array instead of vanishing.
			if( jsonArray != null )
			{
				for( int i = 0 ; i < jsonArray.Length ; i++ )
				{
					JSONValue jsonValue = jsonArray[ i ];
					// Each element is cast to long in array order, so [4, 9.8] yields ids 4 and 9.
					request.sendId_.Add( (long)jsonValue.Number );
				}

				request.sendIdOutput_ = true;
			}
		}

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

		if( sendIdOutput_ )
		{

			JSONArray jsonSendIdArray = new JSONArray();
			foreach( long listValue in sendId_ ){

				jsonSendIdArray.Add( listValue );
			}
			rootObject.Add( "sendId" ,  jsonSendIdArray );

		}

		if( requestTokenOutput_ )
		{

			rootObject.Add( "requestToken" ,  requestToken_ );
		}

		return rootObject;
	}
	

	//=================================
	// sendId Getter/Setter
	//=================================
	public void AddSendId_( long value )
	{
		sendIdOutput_ = true;
		sendId_.Add( value );
	}

	/// <summary>
	/// Returns the live list: ids added through it are serialized only if the flag was already
	/// raised by Parse or AddSendId_.
	/// </summary>
	public List<long> GetSendId_()
	{
		return sendId_;
	}
	

	//=================================
	// requestToken Getter/Setter
	//=================================

	public void SetRequestToken_( string value )
	{
		requestTokenOutput_ = true;
		requestToken_ = value;
	}

	public string GetRequestToken_()
	{
		return requestToken_;
	}
	
}

}
