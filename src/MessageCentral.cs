/*
 * Static message hub: each GameMessages value maps to one Action, and extra listeners for the same
 * message are combined into a multicast delegate. Publish calls them in registration order and
 * does nothing for a message with no listeners.
 */
using System;
using System.Collections.Generic;

public class MessageCentral
	{
		static MessageCentral ins;

	    private MessageCentral()
	    {
	        this.listeners = new Dictionary<GameMessages, Action>();
	    }

	    /// <summary>
	    /// Creates the single instance on first use of the class, so calling the empty Init is
	    /// enough to set it up.
	    /// </summary>
	    static MessageCentral()
	    {
	        ins = new MessageCentral();
	    }

	   public static void Init()
		{
			
		}

	    public static void AddListener(GameMessages message, Action function)
	    {
	    if (!ins.listeners.ContainsKey(message))
	    {
	        ins.listeners.Add(message, function);
	    }
	    else
	    {
	        ins.listeners[message] += function;
	    }
	    }

	    public static void Publish(GameMessages message)
	    {
	        if (ins.listeners.ContainsKey(message))
	        {
	            ins.listeners[message]();
	        }
	    }

	    Dictionary<GameMessages, Action> listeners;
	}
