/*
 * Declares FlyRewards as a RandomActions subclass adding no members of its own.
 */
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.Events;
using RandomActionMethod = System.Func<UnityEngine.Events.UnityEvent,UnityEngine.Events.UnityEvent>;
using System;

public class FlyRewards : RandomActions {
}
