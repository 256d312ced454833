/*
 * Represents a life-send request holding an ordered list of long send ids and an optional request
 * token, and maps it to and from JSON. Ids accumulate in sendId_ through Parse or AddSendId_,
 * either of which raises sendIdOutput_. ToJsonObject then emits the whole list as one array,
 * followed by requestToken if that flag is set.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace LifeSend{
public class Request
{
	public Request(){}


	//=================================
	// sendId
	//=================================
	private bool				sendIdOutput_;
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
			if( jsonArray != null )
			{
				// Elements are appended in array order, each cast to long, so [3, 5.5] yields ids
				// 3 and 5.
				for( int i = 0 ; i < jsonArray.Length ; i++ )
				{
					JSONValue jsonValue = jsonArray[ i ];
					request.sendId_.Add( (long)jsonValue.Number );
				}

				// Raised after the loop even for zero elements, so an empty array is written back
				// as an empty array.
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
	/// Returns the internal list itself; mutating it changes the output, but adding to it does not
	/// raise sendIdOutput_.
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
