/*
 * Keeps a per-component list of string-keyed handlers and calls them on dispatch. AddEventListener
 * records each handler with its type and this component as owner. DispatchEvent stamps the event
 * with this component and runs the records whose type and owner match. The list is created lazily,
 * so null counts as empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElroBex.Events
{
public class ReloadEvent
{
    private string _type;
    public EventListener target;

    public ReloadEvent( string type )
    {
        _type = type;
        target = null;
    }

    public string type { get { return _type; } }
}

public class ListenerPair
{
    public string type;
    public EventFunction listener;
    public object _object;

    public ListenerPair( string type , EventFunction listener , object _object )
    {
        this.type = type;
        this.listener = listener;
        this._object = _object;
    }
}

public delegate void EventFunction( ReloadEvent e );

public class EventListener : MonoBehaviour
{
    public List<ListenerPair> listenerPairList;

    public void AddEventListener( string type , EventFunction listener )
    {
        if( listenerPairList == null )
        {
            listenerPairList = new List<ListenerPair>();
        }
        // Stores this component as owner, which DispatchEvent compares against e.target.
        listenerPairList.Add( new ListenerPair( type , listener , this ) );
    }

    public void RemoveEventListener( string type , EventFunction listener )
    {
        if( listenerPairList == null )
        {
            return;
        }
        // Walks backward so RemoveAt leaves unvisited indices intact, and removes every duplicate
        // match, not just the first.
        for( int i = listenerPairList.Count - 1 ; i >= 0 ; i-- )
        {
            if( listenerPairList[i].type == type && listenerPairList[i].listener == listener )
            {
                listenerPairList.RemoveAt( i );
            }
        }
    }

    public void DispatchEvent( ReloadEvent e )
    {
        DispatchEvent( e , false );
    }

    public void DispatchEvent( ReloadEvent e , bool onlyOneReceiver )
    {
        if( listenerPairList == null || listenerPairList.Count <= 0 )
        {
            return;
        }
        e.target = this;
        // Walks newest to oldest, so later-added handlers run first, and a handler removing its
        // own entries mid-dispatch leaves the unvisited ones in place.
        for( int i = listenerPairList.Count - 1 ; i >= 0 ; i = System.Math.Min( i , listenerPairList.Count ) - 1 )
        {
            // The clamp in the loop step handles removals during a handler: with three entries, if
            // the handler at index 2 removes two, Count becomes 1 and the next index is min(2,1)-1
            // = 0.
            if( listenerPairList[i].type == e.type && listenerPairList[i]._object == e.target )
            {
                listenerPairList[i].listener( e );
                // With onlyOneReceiver set, only the newest matching handler runs.
                if( onlyOneReceiver )
                {
                    return;
                }
            }
        }
    }
}
}
