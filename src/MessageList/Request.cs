/*
 * Represents a message-list request that has no fields: Parse accepts JSON but reads nothing from
 * it, and ToJsonObject always returns an empty object.
 */
using UnityEngine;
using Boomlagoon.JSON;

namespace MessageList{
public class Request
{
	public Request(){}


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

		return request;
	}

	//=================================
	// to JSON Object
	//=================================

	public JSONObject ToJsonObject()
	{
		JSONObject rootObject = new JSONObject();

		return rootObject;
	}

}

}
