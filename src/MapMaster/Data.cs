/*
 * Holds map master data as a list of background entries and converts it to and from JSON. Each
 * nested Bg has three optional integers, id, gateStage and height, each paired with a flag set by
 * Parse when its key exists or by its setter. Data.Parse turns every element of the bg array into
 * a Bg. ToJsonObject rebuilds that array from each Bg's own ToJsonObject, emitting only flagged
 * keys at both levels.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace MapMaster{
public class Data
{
	public Data(){}

	//=================================
	// Class bg
	//=================================

	public class Bg
	{

		/// <summary>
		/// One background entry; an entry parsed from an object with only id serializes back with
		/// only id.
		/// </summary>
		public Bg(){}
		
		//=================================
		// Parser
		//=================================
		
		public static Bg Parse( string jsonText )
		{
			
			return Parse( JSONObject.Parse( jsonText ) );
		}

		public static Bg Parse( JSONObject jsonObject )
		{
			Bg bg = new Bg();

			if( jsonObject.ContainsKey( "id" ) )
			{

				// Each integer is the parsed number cast to int, so a height of 480.5 is kept as
				// 480.
				bg.id_ = (int)jsonObject.GetValue( "id" ).Number ;
				bg.idOutput_ = true;
			}

			if( jsonObject.ContainsKey( "gateStage" ) )
			{

				bg.gateStage_ = (int)jsonObject.GetValue( "gateStage" ).Number ;
				bg.gateStageOutput_ = true;
			}

			if( jsonObject.ContainsKey( "height" ) )
			{

				bg.height_ = (int)jsonObject.GetValue( "height" ).Number ;
				bg.heightOutput_ = true;
			}

			return bg;
		}
		
		//=================================
		// to JSON Object
		//=================================

		public JSONObject ToJsonObject()
		{
			JSONObject rootObject = new JSONObject();

			if( idOutput_ )
			{

				rootObject.Add( "id" ,  id_ );
			}

			if( gateStageOutput_ )
			{

				rootObject.Add( "gateStage" ,  gateStage_ );
			}

			if( heightOutput_ )
			{

				// height is written only when flagged, so an explicit 0 set via SetHeight_ appears
				// while a never-set height does not.
				rootObject.Add( "height" ,  height_ );
			}

			return rootObject;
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
		

		//=================================
		// gateStage Getter/Setter
		//=================================
		private int			gateStage_;
		private bool			gateStageOutput_;

		public void SetGateStage_( int value )
		{
			gateStageOutput_ = true;
			gateStage_ = value;
		}

		public int GetGateStage_()
		{
			return gateStage_;
		}
		

		//=================================
		// height Getter/Setter
		//=================================
		private int			height_;
		private bool			heightOutput_;

		public void SetHeight_( int value )
		{
			heightOutput_ = true;
			height_ = value;
		}

		public int GetHeight_()
		{
			return height_;
		}
		
	}

	//=================================
	// bg
	//=================================

	private List<Bg>	bg_ = new List<Bg>();
	private bool		bgOutput_;
	
	//=================================
	// Parser
	//=================================

	public static Data Parse( string jsonText )
	{

		return Parse( JSONObject.Parse( jsonText ) );
	}

	public static Data Parse( JSONObject jsonObject )
	{
		Data data = new Data();

		if( jsonObject.ContainsKey( "bg" ) )
		{

			JSONArray jsonArray = jsonObject.GetArray( "bg" );
			// A non-null array raises bgOutput_ even with no elements, so an empty bg array is
			// written back empty.
			if( jsonArray != null )
			{
				for( int i = 0 ; i < jsonArray.Length ; i++ )
				{
					JSONValue jsonValue = jsonArray[ i ];
					data.bg_.Add( Data.Bg.Parse( jsonValue.Obj ) );
				}

				data.bgOutput_ = true;
			}
		}

		return data;
	}

	//=================================
	// to JSON Object
	//=================================

	public JSONObject ToJsonObject()
	{
		JSONObject rootObject = new JSONObject();

		if( bgOutput_ )
		{

			JSONArray jsonBgArray = new JSONArray();
			foreach( Bg listValue in bg_ ){

				jsonBgArray.Add( listValue.ToJsonObject() );
			}
			rootObject.Add( "bg" , jsonBgArray );

		}

		return rootObject;
	}
	

	//=================================
	// bg Getter/Setter
	//=================================
	public void AddBg_( Bg value )
	{
		// Raises the flag so a Bg added in code is serialized even when nothing was parsed.
		bgOutput_ = true;
		bg_.Add( value );
	}

	/// <summary>
	/// The list itself is returned; adding to it does not raise bgOutput_.
	/// </summary>
	public List<Bg> GetBg_()
	{
		return bg_;
	}
	
}

}
