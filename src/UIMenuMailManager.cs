/*
 * On Start, registers as an observer of the GameManager mailbox; OnDestroy unregisters it. A null
 * mail list triggers FetchMailList, while an existing list is refreshed at once. An
 * EVT_MAILBOXINIT event also triggers a refresh, and both refresh methods have empty bodies.
 */
using UnityEngine;
using model;
using model.mail;
using System.Collections.Generic;


public class UIMenuMailManager : MonoBehaviour, IObserver<GameEvent> {

    public bool itemClickAllow;

	// Use this for initialization
	void Start () {
        itemClickAllow = true;

        // Registering before the fetch means an EVT_MAILBOXINIT notified after FetchMailList
        // reaches update.
        GameManager.getInstance().getMailBox().addObserver(this);
        List<Mail> mails = GameManager.getInstance().getMailBox().getAllMails();
        if (mails == null)
        {
            GameManager.getInstance().getMailBox().FetchMailList();
        }
        else
        {
            RefreshMailBoxUI(mails);
        }
	}

    public void update(IObservable<GameEvent> notifier, GameEvent evt)
    {
        if (evt.getName().Equals(EventConstants.EVT_MAILBOXINIT))
        {
            RefreshMailBoxUI();
        }
    }

    public void RefreshMailBoxUI(List<Mail> mails)
    {
	}

    public void RefreshMailBoxUI()
    {
    }

    void Update()
    {
    }

    void OnDestroy()
    {
        GameManager.getInstance().getMailBox().removeObserver(this);
    }
}
