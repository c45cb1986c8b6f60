/*
 * Groups shot data under one club label, built either from a first TFlightData record or from a
 * swatch color.
 */
using System.Collections.Generic;
using UnityEngine;

public class SessionDataSort
{
    public string clubLabel;
    public Color32 swatchColor;
	
	//shotdata records
	//need those and sessionrow records
    public List< TFlightData > dataListTFlightData = new List< TFlightData >();
	public List< SessionRow > dataListSessionRow = new List< SessionRow >();
	
    /// <summary>
    /// Starts the record list with data; swatchColor keeps its default.
    /// </summary>
    public SessionDataSort( string clubLabel, TFlightData data )
    {
        this.clubLabel = string.Copy( clubLabel );
        dataListTFlightData.Add( data );
    }

    public SessionDataSort( string clubLabel, Color32 shotColor )
    {
        this.clubLabel = string.Copy( clubLabel );
        swatchColor = shotColor;
    }

}
