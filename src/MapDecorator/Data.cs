/*
 * Holds map decoration data as a list of decorations and converts it to and from JSON. Each nested
 * Decoration carries an optional integer id, a type string, a position object and an integer map
 * id, each with its own flag. Data.Parse walks the decoration array and hands every element's
 * object to Decoration.Parse. ToJsonObject builds the array back by asking each Decoration to
 * serialize itself, and writes the decoration key only when its flag is set.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace MapDecorator{
public class Data
{
	public Data(){}

	//=================================
	// Class decoration
	//=================================

	public class Decoration
	{

		/// <summary>
		/// A single decoration; fields absent from its JSON keep their defaults with flags false,
		/// and ToJsonObject omits them.
		/// </summary>
		public Decoration(){}
		
		//=================================
		// Parser
		//=================================
		
		public static Decoration Parse( string jsonText )
		{
			
			return Parse( JSONObject.Parse( jsonText ) );
		}

		public static Decoration Parse( JSONObject jsonObject )
		{
			Decoration decoration = new Decoration();

			if( jsonObject.ContainsKey( "id" ) )
			{

				// Integer fields are read by casting the parsed number to int, so an id of 12.6 is
				// stored as 12.
				decoration.id_ = (int)jsonObject.GetValue( "id" ).Number ;
				decoration.idOutput_ = true;
			}

			if( jsonObject.ContainsKey( "type" ) )
			{

				decoration.type_ = jsonObject.GetValue( "type" ).Str;
				decoration.typeOutput_ = true;
			}

			if( jsonObject.ContainsKey( "position" ) )
			{

				// The nested position object is parsed by APICommon.Position and serialized back
				// through its own ToJsonObject.
				decoration.position_ = APICommon.Position.Parse( jsonObject.GetObject( "position" ) );
				decoration.positionOutput_ = true;
			}

			if( jsonObject.ContainsKey( "mapId" ) )
			{

				decoration.mapId_ = (int)jsonObject.GetValue( "mapId" ).Number ;
				decoration.mapIdOutput_ = true;
			}

			return decoration;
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

			if( typeOutput_ )
			{

				rootObject.Add( "type" ,  type_ );
			}

			if( positionOutput_ )
			{

				// position_ is dereferenced whenever its flag is set, so SetPosition_(null) makes
				// this throw.
				rootObject.Add( "position" , position_.ToJsonObject()  );
			}

			if( mapIdOutput_ )
			{

				rootObject.Add( "mapId" ,  mapId_ );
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
		// type Getter/Setter
		//=================================
		private string			type_;
		private bool			typeOutput_;

		public void SetType_( string value )
		{
			typeOutput_ = true;
			type_ = value;
		}

		public string GetType_()
		{
			return type_;
		}
		

		//=================================
		// position Getter/Setter
		//=================================
		private APICommon.Position	position_;
		private bool				positionOutput_;

		public void SetPosition_( APICommon.Position value )
		{
			positionOutput_ = true;
			position_ = value;
		}

		public APICommon.Position GetPosition_()
		{
			return position_;
		}
		

		//=================================
		// mapId Getter/Setter
		//=================================
		private int			mapId_;
		private bool			mapIdOutput_;

		public void SetMapId_( int value )
		{
			mapIdOutput_ = true;
			mapId_ = value;
		}

		public int GetMapId_()
		{
			return mapId_;
		}
		
	}

	//=================================
	// decoration
	//=================================

	private List<Decoration>	decoration_ = new List<Decoration>();
	private bool				decorationOutput_;
	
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

		if( jsonObject.ContainsKey( "decoration" ) )
		{

			JSONArray jsonArray = jsonObject.GetArray( "decoration" );
			// Only a non-null array raises the flag; an empty array still raises it, so an empty
			// decoration array is written on output.
			if( jsonArray != null )
			{
				for( int i = 0 ; i < jsonArray.Length ; i++ )
				{
					JSONValue jsonValue = jsonArray[ i ];
					// Element order is kept, so the list index matches the array index.
					data.decoration_.Add( Data.Decoration.Parse( jsonValue.Obj ) );
				}

				data.decorationOutput_ = true;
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

		if( decorationOutput_ )
		{

			JSONArray jsonDecorationArray = new JSONArray();
			foreach( Decoration listValue in decoration_ ){

				jsonDecorationArray.Add( listValue.ToJsonObject() );
			}
			rootObject.Add( "decoration" , jsonDecorationArray );

		}

		return rootObject;
	}
	

	//=================================
	// decoration Getter/Setter
	//=================================
	public void AddDecoration_( Decoration value )
	{
		// Adding a decoration raises the flag, so the array is written even if it had not been
		// parsed.
		decorationOutput_ = true;
		decoration_.Add( value );
	}

	/// <summary>
	/// Returns the live list; entries added through it are written only if the flag is already
	/// raised.
	/// </summary>
	public List<Decoration> GetDecoration_()
	{
		return decoration_;
	}
	
}

}
