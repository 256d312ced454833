/*
 * Holds a life-purchase response of an optional status, an optional life object and an optional
 * server time, read from and written to JSON. Each field has a companion flag that Parse raises
 * only when the key exists and the setter always raises. ToJsonObject emits just the flagged
 * fields, adding them as status, life, serverTime, and drops any other key seen during parsing.
 * Unset fields read back as null or 0 through the getters.
 */
using UnityEngine;
using Boomlagoon.JSON;

namespace LifeBuy{
public class Response
{
	public Response(){}


	//=================================
	// status
	//=================================

	private APICommon.Status	status_;
	private bool				statusOutput_;

	//=================================
	// life
	//=================================

	private APICommon.Life	life_;
	private bool			lifeOutput_;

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

		if( jsonObject.ContainsKey( "life" ) )
		{

			response.life_ = APICommon.Life.Parse( jsonObject.GetObject( "life" ) );
			response.lifeOutput_ = true;
		}

		if( jsonObject.ContainsKey( "serverTime" ) )
		{

			// Casting the parsed number to long truncates it, so 42.7 becomes 42.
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

			rootObject.Add( "status" , status_.ToJsonObject()  );
		}

		if( lifeOutput_ )
		{

			// life_ is dereferenced whenever lifeOutput_ is true, so SetLife_(null) causes this
			// call to throw.
			rootObject.Add( "life" , life_.ToJsonObject()  );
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
	// life Getter/Setter
	//=================================

	public void SetLife_( APICommon.Life value )
	{
		// Raising the flag here is what makes ToJsonObject emit life; the value alone is not
		// enough.
		lifeOutput_ = true;
		life_ = value;
	}

	public APICommon.Life GetLife_()
	{
		return life_;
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
