/*
 * Base for the friend-match sub-panels. It holds the panel root and the owning FriendMatchScreen.
 * It shows or hides the root and then runs an optional callback. InitContainer binds the screen
 * and starts the panel hidden.
 */
using PELLAVEL.Extension;
using PELLAVEL.Extension.Controls;
using UnityEngine;
using System;
using UnityEngine.UI;


public class PanelParent
{
    public GameObject m_Panel;

    protected FriendMatchScreen container;

    public void ShowPanel(Action _callback)
    {
        m_Panel.SetActive (true);
        if(_callback!=null)
        {
            _callback();
        }
    }

    public void HidePanel(Action _callback)
    {
        m_Panel.SetActive (false);
        if(_callback!=null)
        {
            _callback();
        }
    }

    public FriendMatchScreen Container
    {
        set
        {
            container = value;
        }
    }

    public virtual void InitContainer(FriendMatchScreen _container)
    {
        container = _container;
        m_Panel.SetActive (false);
    }
}
