// Stand-in for Unity's Joint, CharacterJoint and SoftJointLimit (UnityEngine): joint settings and limits as data; nothing is simulated.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Joint settings are held as plain fields, and the character joint's twist limits start at -20
    /// and 70.
    /// </summary>
    public struct SoftJointLimit
    {
        float m_Limit;

        public float limit { get { return m_Limit; } set { m_Limit = value; } }
    }

    public class Joint : Component
    {
        [SerializeField] Rigidbody m_ConnectedBody;

        public Rigidbody connectedBody { get { return m_ConnectedBody; } set { m_ConnectedBody = value; } }
    }

    public class CharacterJoint : Joint
    {
        [SerializeField] SoftJointLimit m_LowTwistLimit = Limit(-20f);
        [SerializeField] SoftJointLimit m_HighTwistLimit = Limit(70f);

        static SoftJointLimit Limit(float value)
        {
            SoftJointLimit l = new SoftJointLimit();
            l.limit = value;
            return l;
        }

        public SoftJointLimit lowTwistLimit { get { return m_LowTwistLimit; } set { m_LowTwistLimit = value; } }
        public SoftJointLimit highTwistLimit { get { return m_HighTwistLimit; } set { m_HighTwistLimit = value; } }
    }
}
