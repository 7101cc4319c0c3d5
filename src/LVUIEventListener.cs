/*
 * Turns the UI messages a widget receives, such as click, press and drag, into named broadcasts on
 * LVEventListener. The names for each message are set in the inspector as a comma-separated list.
 * Each handler splits its string and broadcasts every name in order. When m_IncludeChildren is
 * set, it also re-sends the same message with the same argument to each direct child, so their
 * listeners fire too. Only OnClick, OnPress and OnDrag attach a value to the broadcast; the rest
 * send the name alone.
 */
using UnityEngine;

/// <summary>
///　このスクリプトはSendするだけです。
///  イベント受け取るの場合はLVEventListner.cs　を使います。
/// </summary>
public class LVUIEventListener : MonoBehaviour
{
	public  string	 m_OnSubmit    ;
	public  string	 m_OnClick     ;
	/// <summary>
	/// Comma-separated parameters, matched by position to the names in m_OnClick.
	/// </summary>
	public  string	 m_OnClickParam;
	public  string	 m_OnDoubleClick;
	public  string	 m_OnHover     ;
	public  string	 m_OnPress     ;
	public  string	 m_OnSelect    ;
	public  string	 m_OnScroll    ;
	public  string   m_OnDrag      ;
	public  string   m_OnDrop      ;
	public  string   m_OnInput     ;
	public  string   m_OnActive     ;
    /// <summary>
    /// Forwarding reaches direct children only; a child passes the message on further only if it
    /// has its own listener with this flag set.
    /// </summary>
    public  bool     m_IncludeChildren;
	
	
	// Use this for initialization
	void Start ()
    {
	    
	}
	
	void OnSubmit()
	{
		if( !string.IsNullOrEmpty(m_OnSubmit) )
		{
			// For example, "A,B" broadcasts A and then B.
			string[] ary = m_OnSubmit.Split(',');
			foreach( var one in ary )
			{
				LVEventListener.Broadcast(one);
			}
		}

        if (m_IncludeChildren)
        {
            foreach (Transform child in transform)
            {
                // DontRequireReceiver lets children without a handler ignore the message instead
                // of raising an error.
                child.SendMessage("OnSubmit", null, SendMessageOptions.DontRequireReceiver);
            }
        }

	}


	public void OnClick()
	{
		if( !string.IsNullOrEmpty(m_OnClick) )
		{
			string[] ary        = m_OnClick.Split(',');
			// For example, m_OnClick "Open,Close" with m_OnClickParam "5" gives
			// Broadcast("Open","5") and then Broadcast("Close") with no parameter, since index 1
			// is past the parameter array.
			string[] paramArray = m_OnClickParam.Split(',');

            for (var i = 0; i < ary.Length; i++)
            {
                var one = ary[i];
				if( i >= paramArray.Length || string.IsNullOrEmpty(paramArray[i]) )		
                {
					//パラメータなし
                   LVEventListener.Broadcast(one);
				}
				else
				{
					//パラメータて配列でみなす
                   LVEventListener.Broadcast(one,paramArray[i]);
				}
            }
		}

        if (m_IncludeChildren)
        {
            foreach (Transform child in transform)
            {
                // Children receive OnClick with no argument, so any parameters they broadcast come
                // from their own m_OnClickParam.
                child.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
            }
        }
	}

	void OnDoubleClick()
	{
		if( !string.IsNullOrEmpty(m_OnDoubleClick) )
		{
			string[] ary = m_OnDoubleClick.Split(',');

			foreach( var one in ary )
			{
					LVEventListener.Broadcast(one);
			}
		}

        if (m_IncludeChildren)
        {
            foreach (Transform child in transform)
            {
                child.SendMessage("OnDoubleClick", null, SendMessageOptions.DontRequireReceiver);
            }
        }
	}

	void OnHover( bool isOver )
	{
		// The isOver flag is not part of the broadcast; only the message forwarded to children
		// carries it.
		if( !string.IsNullOrEmpty(m_OnHover) )
		{
			string[] ary = m_OnHover.Split(',');

			foreach( var one in ary )
			{
					LVEventListener.Broadcast(one);
			}
		}

        if (m_IncludeChildren)
        {
            foreach (Transform child in transform)
            {
                child.SendMessage("OnHover", isOver, SendMessageOptions.DontRequireReceiver);
            }
        }
	}

	void OnPress ( bool isPressed )
	{
		if( !string.IsNullOrEmpty(m_OnPress) )
		{
			string[] ary = m_OnPress.Split(',');
			foreach( var one in ary )
			{
            	//ボタンが押されているかどうかはbool値で送る
				LVEventListener.Broadcast(one,isPressed ); 
			}
		}

        if (m_IncludeChildren)
        {
            foreach (Transform child in transform)
            {
                child.SendMessage("OnPress", isPressed, SendMessageOptions.DontRequireReceiver);
            }
        }
	}

	void OnSelect( bool selected )
	{
		if( !string.IsNullOrEmpty(m_OnSelect) )
		{
			string[] ary = m_OnSelect.Split(',');
			foreach( var one in ary )
			{
					LVEventListener.Broadcast(one);
			}
		}

        if (m_IncludeChildren)
        {
            foreach (Transform child in transform)
            {
                child.SendMessage("OnSelect", selected, SendMessageOptions.DontRequireReceiver);
            }
        }
	}

	void OnScroll(float delta)
	{
		if( !string.IsNullOrEmpty(m_OnScroll) )
		{
			string[] ary = m_OnScroll.Split(',');
			foreach( var one in ary )
			{
					LVEventListener.Broadcast(one);
			}
		}

        if (m_IncludeChildren)
        {
            foreach (Transform child in transform)
            {
                child.SendMessage("OnScroll", delta, SendMessageOptions.DontRequireReceiver);
            }
        }
	}

	void OnDrag(Vector2 delta)
	{
		if( !string.IsNullOrEmpty(m_OnDrag) )
		{
			string[] ary = m_OnDrag.Split(',');
			foreach( var one in ary )
			{ 
            	//ドラッグの移動量情報をつける
				LVEventListener.Broadcast(one,delta);
			}
		}

        if (m_IncludeChildren)
        {
            foreach (Transform child in transform)
            {
                child.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
            }
        }
	}

	void OnDrop(GameObject go)
	{
		if( !string.IsNullOrEmpty(m_OnDrop) )
		{
			// The dropped object goes only to children, not into the broadcast.
			string[] ary = m_OnDrop.Split(',');
			foreach( var one in ary )
			{
					LVEventListener.Broadcast(one);
			}
		}

        if (m_IncludeChildren)
        {
            foreach (Transform child in transform)
            {
                child.SendMessage("OnDrop", go, SendMessageOptions.DontRequireReceiver);
            }
        }
 	}

	void OnInput(string text)
	{
		// The typed text reaches only the children, not the broadcast.
		if( !string.IsNullOrEmpty(m_OnInput) )
		{
			 string[] ary = m_OnInput.Split(',');
			foreach( var one in ary )
			{
				LVEventListener.Broadcast(one);
			}
		}

        if (m_IncludeChildren)
        {
            foreach (Transform child in transform)
            {
                child.SendMessage("OnInput", text, SendMessageOptions.DontRequireReceiver);
            }
        }

	}
}
