/*
 * Holds a life-request response made of an optional status object and an optional server time,
 * converting it to and from JSON. Parse fills a field and raises its flag only when the key is
 * present, setters raise the flag unconditionally, and ToJsonObject writes just the flagged
 * fields, status before serverTime. A response parsed from an object with neither key serializes
 * back to an empty object.
 */
using UnityEngine;
using Boomlagoon.JSON;

namespace LifeRequest{
public class Response
{
	public Response(){}


	//=================================
	// status
	//=================================

	private APICommon.Status	status_;
	private bool				statusOutput_;

	//=================================
	// serverTime
	//=================================

	private long			serverTime_;
	private bool			serverTimeOutput_;
	
	//=================================
	// Parser
	//=================================

	public static Response Parse( string jsonText )
	{

		return Parse( JSONObject.Parse( jsonText ) );
	}

	public static Response Parse( JSONObject jsonObject )
	{
		Response response = new Response();

		if( jsonObject.ContainsKey( "status" ) )
		{

			response.status_ = APICommon.Status.Parse( jsonObject.GetObject( "status" ) );
			response.statusOutput_ = true;
		}

		if( jsonObject.ContainsKey( "serverTime" ) )
		{

			// The long cast discards fractions, so 7.99 is stored as 7.
			response.serverTime_ = (long)jsonObject.GetValue( "serverTime" ).Number ;
			response.serverTimeOutput_ = true;
		}

		return response;
	}

	//=================================
	// to JSON Object
	//=================================

	public JSONObject ToJsonObject()
	{
		JSONObject rootObject = new JSONObject();

		if( statusOutput_ )
		{

			// Reached only when statusOutput_ is true, which requires status_ to be non-null or
			// this call throws.
			rootObject.Add( "status" , status_.ToJsonObject()  );
		}

		if( serverTimeOutput_ )
		{

			rootObject.Add( "serverTime" ,  serverTime_ );
		}

		return rootObject;
	}

	//=================================
	// status Getter/Setter
	//=================================

	public void SetStatus_( APICommon.Status value )
	{
		statusOutput_ = true;
		status_ = value;
	}

	public APICommon.Status GetStatus_()
	{
		return status_;
	}
	

	//=================================
	// serverTime Getter/Setter
	//=================================

	public void SetServerTime_( long value )
	{
		serverTimeOutput_ = true;
		serverTime_ = value;
	}

	public long GetServerTime_()
	{
		return serverTime_;
	}
	
}

}
