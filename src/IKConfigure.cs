/*
 * Serializable data holders for Animator inverse kinematics. IKConfigure pairs an IK goal with a
 * target transform, position and rotation flags, and a weight. IKHintConfigure pairs an IK hint
 * with a target transform and a weight.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters;
using ExtensityMethodLibrary;

[Serializable]
public class IKConfigure
{
    public bool ikActive;
    public AvatarIKGoal targetIk;
    public Transform targetTransform;
    public bool positionIk = true;
    public bool rotationIk = true;
    public float weight = 1;
    public IKConfigure()
    {

    }
}

[Serializable]
public class IKHintConfigure
{
    public bool ikActive;
    public AvatarIKHint targetIkHint;
    public Transform targetTransform;
    public float weight = 1;
    public IKHintConfigure()
    {

    }
}
