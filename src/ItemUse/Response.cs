/*
 * Holds an item-use response made of an optional status object, an optional item object and an
 * optional server time, and converts it to and from Boomlagoon JSON. Every field is paired with a
 * bool flag. Parse sets a field and its flag only when its key is present, each setter sets both,
 * and ToJsonObject writes only flagged fields, adding them as status, item, serverTime. A key
 * missing on input therefore stays missing on output, while its getter returns null or 0, so a
 * caller cannot tell absent from zero by the getter alone.
 */
using UnityEngine;
using Boomlagoon.JSON;

namespace ItemUse{
public class Response
{
	public Response(){}


	//=================================
	// status
	//=================================

	private APICommon.Status	status_;
	/// <summary>
	/// Becomes true once status is parsed or set, and nothing clears it afterwards.
	/// </summary>
	private bool				statusOutput_;

	//=================================
	// item
	//=================================

	private APICommon.Item	item_;
	private bool			itemOutput_;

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

		if( jsonObject.ContainsKey( "item" ) )
		{

			response.item_ = APICommon.Item.Parse( jsonObject.GetObject( "item" ) );
			response.itemOutput_ = true;
		}

		if( jsonObject.ContainsKey( "serverTime" ) )
		{

			// The cast drops any fractional part, so a serverTime of 1500.9 is stored as 1500.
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

			// status_ is dereferenced whenever its flag is set, so SetStatus_ with null makes this
			// call throw.
			rootObject.Add( "status" , status_.ToJsonObject()  );
		}

		if( itemOutput_ )
		{

			rootObject.Add( "item" , item_.ToJsonObject()  );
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
	// item Getter/Setter
	//=================================

	public void SetItem_( APICommon.Item value )
	{
		itemOutput_ = true;
		item_ = value;
	}

	public APICommon.Item GetItem_()
	{
		return item_;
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
