/*
 * Keeps one static stack of sliding menus, with the newest at index 0, matched by name rather than
 * by reference. SlideIn and SlideOut do nothing while any tracked menu is mid-slide. SlideOut only
 * starts the top menu sliding; that menu leaves the stack through RequestRemoveFromStack once it
 * is no longer visible. After each push or removal, the launch button is shown only when the stack
 * is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuManager : MonoBehaviour
{
	static  List<SlideInAndOut>activeMenus = new List<SlideInAndOut>();
	
	
    public static void SlideIn(SlideInAndOut menu)
    {
		if ( IsBusy() == true )
		{
		    return; 
		}

        if ( IsThere( menu ) == false )
        {
			// A menu whose name is already tracked slides in again without a second entry, so its
			// stack position stays unchanged.
			activeMenus.Insert( 0, menu );
        }

		menu.SlideIn();
		
		CallHackForLaunchButton();
    }

    public static void SlideOut() 
	{
		if ( IsBusy() == true )
		{ 
	    	return;
		}
		
        if ( activeMenus.Count > 0 )
        {
            SlideInAndOut menu = activeMenus[ 0 ];
			menu.SlideOut(); 
        }
    }

	static bool IsThere( SlideInAndOut menu )
	{
		bool isMenuThere = false;
				
        for ( int i = 0; i < activeMenus.Count; i++ )
        {
		    if ( activeMenus[ i ] != null )
			{
				if ( activeMenus[ i ].name == menu.name )
				{
					isMenuThere = true;
				}
			}
			else					
			{
				Debug.LogError( "No Slidy thing" );
			}
        }
  
		return isMenuThere;
	}
 
	static bool IsBusy()
	{
		for ( int i = 0; i < activeMenus.Count; i++ )
		{
			if ( activeMenus[ i ].isSliding == true )
			{
				return true;
			} 
		} 

		return false;
	}
	
	public static void CallHackForLaunchButton()
	{
		if ( LaunchButtonHack.Instance() != null )
		{
	    	if ( activeMenus.Count == 0 )
	      	{
	      	    LaunchButtonHack.SetActive( true );
	      	}
	      	else
	      	{
	      	    LaunchButtonHack.SetActive( false );
	      	}
		}
	}
	
	public static void RequestRemoveFromStack( SlideInAndOut menu )
    {
        if ( IsThere( menu ) == true )
        {
			// A still-visible menu stays on the stack, so this must be called after its slide-out
			// has finished.
			if ( menu.isVisible == false )
			{
		        for( int i=0; i < activeMenus.Count; i++ )
		        {
					if ( activeMenus[ i ].name == menu.name )
					{
						activeMenus.RemoveAt( i );
						break;	
					}
				}
    		}
		}
		
		CallHackForLaunchButton();
	}
}
