/*
 * Holds the login response and converts it to and from JSON: an optional status, an optional life
 * object, lists of stages and of items, optional birth and tagName strings, an optional smartBeat
 * integer and an optional server time. The nested Item class carries a count and an id and follows
 * the same pattern, so Parse hands each element of the item array to Item.Parse and ToJsonObject
 * asks each Item to serialize itself. Every field or list has a flag raised by Parse when its key
 * exists or by its setter or adder, and ToJsonObject writes only flagged entries.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Login{
public class Response
{
	public Response(){}

	//=================================
	// Class item
	//=================================

	public class Item
	{

		/// <summary>
		/// One entry of the item array, holding an integer count and an integer id; each has its
		/// own flag, so an item parsed with only id serializes back with only id.
		/// </summary>
		public Item(){}
		
		//=================================
		// Parser
		//=================================
		
		public static Item Parse( string jsonText )
		{
			
			return Parse( JSONObject.Parse( jsonText ) );
		}

		public static Item Parse( JSONObject jsonObject )
		{
			Item item = new Item();

			if( jsonObject.ContainsKey( "count" ) )
			{

				// The number is cast to int, dropping fractions: a count of 3.0 and one of 3.7
				// both become 3.
				item.count_ = (int)jsonObject.GetValue( "count" ).Number ;
				item.countOutput_ = true;
			}

			if( jsonObject.ContainsKey( "id" ) )
			{

				item.id_ = (int)jsonObject.GetValue( "id" ).Number ;
				item.idOutput_ = true;
			}

			return item;
		}
		
		//=================================
		// to JSON Object
		//=================================

		public JSONObject ToJsonObject()
		{
			JSONObject rootObject = new JSONObject();

			if( countOutput_ )
			{

				rootObject.Add( "count" ,  count_ );
			}

			if( idOutput_ )
			{

				rootObject.Add( "id" ,  id_ );
			}

			return rootObject;
		}
		

		//=================================
		// count Getter/Setter
		//=================================
		private int			count_;
		private bool			countOutput_;

		public void SetCount_( int value )
		{
			countOutput_ = true;
			count_ = value;
		}

		public int GetCount_()
		{
			return count_;
		}
		

		//=================================
		// id Getter/Setter
		//=================================
		private int			id_;
		private bool			idOutput_;

		public void SetId_( int value )
		{
			idOutput_ = true;
			id_ = value;
		}

		public int GetId_()
		{
			return id_;
		}
		
	}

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
	// stage
	//=================================

	private List<APICommon.Stage>	stage_ = new List<APICommon.Stage>();
	/// <summary>
	/// Tracks whether stage is output separately from the list's contents, so an empty list can
	/// still be written as an empty array.
	/// </summary>
	private bool					stageOutput_;

	//=================================
	// item
	//=================================

	private List<Item>	item_ = new List<Item>();
	private bool		itemOutput_;

	//=================================
	// birth
	//=================================

	private string			birth_;
	private bool			birthOutput_;

	//=================================
	// tagName
	//=================================

	private string			tagName_;
	private bool			tagNameOutput_;

	//=================================
	// smartBeat
	//=================================

	private int				smartBeat_;
	private bool			smartBeatOutput_;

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

		if( jsonObject.ContainsKey( "stage" ) )
		{

			JSONArray jsonArray = jsonObject.GetArray( "stage" );
			// Only a non-null array raises stageOutput_; each element's object value is parsed
			// through APICommon.Stage.Parse in array order.
			if( jsonArray != null )
			{
				for( int i = 0 ; i < jsonArray.Length ; i++ )
				{
					JSONValue jsonValue = jsonArray[ i ];
					response.stage_.Add( APICommon.Stage.Parse( jsonValue.Obj ) );
				}

				response.stageOutput_ = true;
			}
		}

		if( jsonObject.ContainsKey( "item" ) )
		{

			JSONArray jsonArray = jsonObject.GetArray( "item" );
			if( jsonArray != null )
			{
				for( int i = 0 ; i < jsonArray.Length ; i++ )
				{
					JSONValue jsonValue = jsonArray[ i ];
					// Each array element goes to the nested Item parser, so an item array of two
					// objects yields two Item instances in the same order.
					response.item_.Add( Response.Item.Parse( jsonValue.Obj ) );
				}

				// Raised even for an empty array, so an empty item array is reproduced by
				// ToJsonObject.
				response.itemOutput_ = true;
			}
		}

		if( jsonObject.ContainsKey( "birth" ) )
		{

			response.birth_ = jsonObject.GetValue( "birth" ).Str;
			response.birthOutput_ = true;
		}

		if( jsonObject.ContainsKey( "tagName" ) )
		{

			response.tagName_ = jsonObject.GetValue( "tagName" ).Str;
			response.tagNameOutput_ = true;
		}

		if( jsonObject.ContainsKey( "smartBeat" ) )
		{

			// Cast to int drops the fraction, so a smartBeat of 2.9 is stored as 2.
			response.smartBeat_ = (int)jsonObject.GetValue( "smartBeat" ).Number ;
			response.smartBeatOutput_ = true;
		}

		if( jsonObject.ContainsKey( "serverTime" ) )
		{

			response.serverTime_ = (long)jsonObject.GetValue( "serverTime" ).Number ;
			// Cast to long truncates toward zero, so 99.9 becomes 99.
			response.serverTimeOutput_ = true;
		}

		return response;
	}

	//=================================
	// to JSON Object
	//=================================

	public JSONObject ToJsonObject()
	{
		// Keys are added in a fixed sequence (status, life, stage, item, birth, tagName,
		// smartBeat, serverTime) regardless of their order in any parsed input.
		JSONObject rootObject = new JSONObject();

		if( statusOutput_ )
		{

			// status_ and life_ are dereferenced when flagged, so setting either to null makes
			// serialization throw.
			rootObject.Add( "status" , status_.ToJsonObject()  );
		}

		if( lifeOutput_ )
		{

			rootObject.Add( "life" , life_.ToJsonObject()  );
		}

		if( stageOutput_ )
		{

			JSONArray jsonStageArray = new JSONArray();
			foreach( APICommon.Stage listValue in stage_ ){

				// Each stage serializes itself, and the array keeps the list's order.
				jsonStageArray.Add( listValue.ToJsonObject() );
			}
			rootObject.Add( "stage" , jsonStageArray );

		}

		if( itemOutput_ )
		{

			JSONArray jsonItemArray = new JSONArray();
			foreach( Item listValue in item_ ){

				jsonItemArray.Add( listValue.ToJsonObject() );
			}
			rootObject.Add( "item" , jsonItemArray );

		}

		if( birthOutput_ )
		{

			rootObject.Add( "birth" ,  birth_ );
		}

		if( tagNameOutput_ )
		{

			rootObject.Add( "tagName" ,  tagName_ );
		}

		if( smartBeatOutput_ )
		{

			rootObject.Add( "smartBeat" ,  smartBeat_ );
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
		lifeOutput_ = true;
		life_ = value;
	}

	public APICommon.Life GetLife_()
	{
		return life_;
	}
	

	//=================================
	// stage Getter/Setter
	//=================================
	public void AddStage_( APICommon.Stage value )
	{
		// Appending one stage raises the flag; stages added via the list from GetStage_ do not.
		stageOutput_ = true;
		stage_.Add( value );
	}

	public List<APICommon.Stage> GetStage_()
	{
		return stage_;
	}
	

	//=================================
	// item Getter/Setter
	//=================================
	public void AddItem_( Item value )
	{
		itemOutput_ = true;
		item_.Add( value );
	}

	/// <summary>
	/// Returns the live list rather than a copy, so changes made through it show up in later
	/// ToJsonObject calls.
	/// </summary>
	public List<Item> GetItem_()
	{
		return item_;
	}
	

	//=================================
	// birth Getter/Setter
	//=================================

	public void SetBirth_( string value )
	{
		birthOutput_ = true;
		birth_ = value;
	}

	public string GetBirth_()
	{
		return birth_;
	}
	

	//=================================
	// tagName Getter/Setter
	//=================================

	public void SetTagName_( string value )
	{
		tagNameOutput_ = true;
		tagName_ = value;
	}

	public string GetTagName_()
	{
		return tagName_;
	}
	

	//=================================
	// smartBeat Getter/Setter
	//=================================

	public void SetSmartBeat_( int value )
	{
		// The setter raises the flag for any value, including 0, so an explicit zero is still
		// written.
		smartBeatOutput_ = true;
		smartBeat_ = value;
	}

	public int GetSmartBeat_()
	{
		return smartBeat_;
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
