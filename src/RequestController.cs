/*
 * Queues managed requests and runs them one at a time, each on a RequestObject cloned from the
 * view's prefab. When a request reports back, its entry is removed, its callback and
 * OnRequestFinished fire, and the next request starts. A null _currentRequest marks the controller
 * as idle.
 */
using System;
using System.Collections.Generic;
using Zenject;
using UnityEngine;

public class RequestController : IInitializable
{
    private readonly RequestView _view;
    private List<ManagedRequestData> _list;
    private RequestObject _currentRequest;
    private ManagedRequestData _currentData;

    public event Action<ManagedRequestData, string> OnRequestFinished;

    public RequestController( RequestView view )
    {
        this._view = view;
    }

    public void Initialize()
    {
    }

    public void AddRequest( ManagedRequestData data )
    {
        if ( _list == null )
        {
            _list = new List<ManagedRequestData>();
        }
        _list.Add( data );
        this.StartNextRequest();
    }

    private void StartRequest( ManagedRequestData data )
    {
        var go = GameObject.Instantiate<GameObject>( this._view.RequestPrefab );
        this._currentRequest = go.GetComponent<RequestObject>();
        // _currentData must be set before Send, because RequestObject reports failures such as no
        // connection synchronously, from inside Send.
        this._currentData = data;
        this._currentRequest.Send( data.Request, this.OnCurrentRequestFinished );
    }

    private void StartNextRequest()
    {
        if ( this._currentRequest == null &&
             this._list != null && 
             this._list.Count > 0 )
        {
            // Takes the most recently added entry, so pending requests run newest first.
            this.StartRequest( this._list[this._list.Count - 1] );
        }
    }

    private void OnCurrentRequestFinished( string result )
    {
        // _currentRequest is cleared only after the callbacks. A request added from inside a
        // callback therefore waits in the list and is started by the StartNextRequest call below.
        this._list.Remove( this._currentData );
        if ( this._currentData.Callback != null )
        {
            this._currentData.Callback( result );
        }
        if ( OnRequestFinished != null )
        {
            OnRequestFinished( this._currentData, result );
        }
        this._currentRequest = null;
        this.StartNextRequest();
    }
}
