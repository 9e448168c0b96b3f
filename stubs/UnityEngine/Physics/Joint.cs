// Stand-in for Unity's Joint, CharacterJoint and SoftJointLimit (UnityEngine): joint settings and limits as data; nothing is simulated.
using System;

namespace UnityEngine
{
    public struct SoftJointLimit
    {
        float m_Limit;
        float m_Bounciness;
        float m_ContactDistance;

        public float limit { get { return m_Limit; } set { m_Limit = value; } }
        public float bounciness { get { return m_Bounciness; } set { m_Bounciness = value; } }
        public float contactDistance { get { return m_ContactDistance; } set { m_ContactDistance = value; } }
    }

    public class Joint : Component
    {
        [SerializeField] Rigidbody m_ConnectedBody;
        [SerializeField] Vector3 m_Anchor;
        [SerializeField] Vector3 m_ConnectedAnchor;
        [SerializeField] Vector3 m_Axis = Vector3.right;
        [SerializeField] float m_BreakForce = float.PositiveInfinity;
        [SerializeField] float m_BreakTorque = float.PositiveInfinity;

        public Rigidbody connectedBody { get { return m_ConnectedBody; } set { m_ConnectedBody = value; } }
        public Vector3 anchor { get { return m_Anchor; } set { m_Anchor = value; } }
        public Vector3 connectedAnchor { get { return m_ConnectedAnchor; } set { m_ConnectedAnchor = value; } }
        public Vector3 axis { get { return m_Axis; } set { m_Axis = value; } }
        public float breakForce { get { return m_BreakForce; } set { m_BreakForce = value; } }
        public float breakTorque { get { return m_BreakTorque; } set { m_BreakTorque = value; } }
    }

    public class CharacterJoint : Joint
    {
        [SerializeField] Vector3 m_SwingAxis = Vector3.up;
        [SerializeField] SoftJointLimit m_LowTwistLimit = Limit(-20f);
        [SerializeField] SoftJointLimit m_HighTwistLimit = Limit(70f);
        [SerializeField] SoftJointLimit m_Swing1Limit = Limit(40f);
        [SerializeField] SoftJointLimit m_Swing2Limit = Limit(40f);

        static SoftJointLimit Limit(float value)
        {
            SoftJointLimit l = new SoftJointLimit();
            l.limit = value;
            return l;
        }

        public Vector3 swingAxis { get { return m_SwingAxis; } set { m_SwingAxis = value; } }
        public SoftJointLimit lowTwistLimit { get { return m_LowTwistLimit; } set { m_LowTwistLimit = value; } }
        public SoftJointLimit highTwistLimit { get { return m_HighTwistLimit; } set { m_HighTwistLimit = value; } }
        public SoftJointLimit swing1Limit { get { return m_Swing1Limit; } set { m_Swing1Limit = value; } }
        public SoftJointLimit swing2Limit { get { return m_Swing2Limit; } set { m_Swing2Limit = value; } }
    }
}
