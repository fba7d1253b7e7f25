/*
 * Holds one scene object: a model with scale, rotation and position, an active flag, and a Physics
 * record with velocity, gravity and collision circle-planes. While the object is active, Update
 * applies gravity to the Y velocity and then moves by the velocity through Move, which shifts the
 * position and every collision circle together. Setting Position directly moves only the position,
 * so callers that relocate an object with collision data use Move with the offset instead. Clone
 * gives an independent copy whose physics and collision shapes move without touching the source,
 * and CompareTo orders objects by Z.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Shooting_Range
{
    class Object : ICloneable, IComparable
    {
        private ObjectType m_ObjectType;
        private Model m_Model;
        private bool m_IsActive;
        private Vector3 m_Position;
        private Vector3 m_Scale;
        private Vector3 m_RotationXYZ;
        /// <summary>
        /// Each object owns its own record; Clone gives the copy a duplicate instead of sharing it.
        /// </summary>
        private Physics m_PhysicsData;

        #region Constructors
        /// <summary>
        /// Every constructor except the last one, which takes an explicit flag, starts the object
        /// inactive, so Update does nothing until IsActive is set.
        /// </summary>
        public Object(Model model, ObjectType type)
        {
            m_ObjectType = type;
            m_Model = model;
            m_Scale = Vector3.One;
            m_RotationXYZ = Vector3.Zero;
            m_Position = Vector3.Zero;
            m_PhysicsData = new Physics(Vector3.Zero, 0.0f);
            m_IsActive = false;
        }

        public Object( Model model, ObjectType type, Vector3 scale, Vector3 rotationYPR, Vector3 position)
        {
            m_ObjectType = type;
            m_Model = model;
            m_Scale = scale;
            m_RotationXYZ = rotationYPR;
            m_Position = position;
            m_PhysicsData = new Physics(Vector3.Zero, 0.0f);
            m_IsActive = false;
        }

        public Object( Model model, ObjectType type, Vector3 scale, Vector3 rotationYPR, Vector3 position, Vector3 velocityDirection)
        {
            m_ObjectType = type;
            m_Model = model;
            m_Scale = scale;
            m_RotationXYZ = rotationYPR;
            m_Position = position;
            m_PhysicsData = new Physics(velocityDirection);
            m_IsActive = false;
        }

        public Object( Model model, ObjectType type, Vector3 scale, Vector3 rotationYPR, Vector3 position, Vector3 velocityDirection, float gravity)
        {
            m_ObjectType = type;
            m_Model = model;
            m_Scale = scale;
            m_RotationXYZ = rotationYPR;
            m_Position = position;
            m_PhysicsData = new Physics(velocityDirection, gravity);
            m_IsActive = false;
        }

        public Object(Model model, ObjectType type, Vector3 scale, Vector3 rotationYPR, Vector3 position, Vector3 velocityDirection, float gravity, bool active)
        {
            m_ObjectType = type;
            m_Model = model;
            m_Scale = scale;
            m_RotationXYZ = rotationYPR;
            m_Position = position;
            m_PhysicsData = new Physics(velocityDirection, gravity);
            m_IsActive = active;
        }
        #endregion

        #region Methods
        public object Clone()
        {
            // The model reference is shared with the clone. The five-argument constructor builds a
            // fresh zero-velocity Physics, which is then replaced with a deep copy so the clone
            // keeps the velocity, the gravity and its own collision circles.
            Object clone = new Object(m_Model, m_ObjectType, m_Scale, m_RotationXYZ, m_Position);
            clone.IsActive = m_IsActive;
            clone.PhysicsData = m_PhysicsData.ClonePhysics();
            return clone;
        }

        public Object CloneObject()
        {
            return (Object)Clone();
        }

        /// <summary>
        /// The order is reversed: the argument's Z is compared with this object's Z, so larger Z
        /// sorts first. With this Z at -40 and the other at -10 the result is 1, so this object
        /// sorts after the other. Anything that is not an Object, null included, throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is Object)
            {
                Object temp = (Object)obj;
                return temp.PositionZ.CompareTo(m_Position.Z);
            }
            throw new Exception("Object CompareTo: Parameter is not of type Object");
        }

        /// <summary>
        /// Each call is one step with no time scaling, so motion depends on how often Update is
        /// called. A Y velocity of 2 with gravity 0.5 moves 1.5, then 1.0, then 0.5.
        /// </summary>
        public void Update()
        {
            if (m_IsActive)
            {
                m_PhysicsData.VelocityDirectionY -= m_PhysicsData.Gravity;
                Move(m_PhysicsData.VelocityDirection);
            }
        }

        /// <summary>
        /// Only X and Y reach the 2D collision circles. The planes stay where they are, and a Z
        /// change moves only the position.
        /// </summary>
        public void Move(Vector3 delta)
        {
            m_Position += delta;
            for (int i = 0; i < m_PhysicsData.CollisionData.Count; ++i)
            {
                m_PhysicsData.CollisionData[i].circle.Center += new Vector2(delta.X, delta.Y);
            }
        }

        public void AddCollisionData(CirclePlane circlePlane)
        {
            m_PhysicsData.AddCollisionData(circlePlane);
        }
        #endregion

  
        #region Properties
        public ObjectType Type
        {
            get { return m_ObjectType; }
            set { m_ObjectType = value; }
        }

        public Model ModelData
        {
            get { return m_Model; }
            set { m_Model = value; }
        }

        public bool IsActive
        {
            get { return m_IsActive; }
            set { m_IsActive = value; }
        }

        public Vector3 Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        public float PositionX
        {
            get { return m_Position.X; }
            set { m_Position.X = value; }
        }

        public float PositionY
        {
            get { return m_Position.Y; }
            set { m_Position.Y = value; }
        }

        public float PositionZ
        {
            get { return m_Position.Z; }
            set { m_Position.Z = value; }
        }

        public Vector3 Scale
        {
            get { return m_Scale; }
            set { m_Scale = value; }
        }

        public float ScaleX
        {
            get { return m_Scale.X; }
            set { m_Scale.X = value; }
        }

        public float ScaleY
        {
            get { return m_Scale.Y; }
            set { m_Scale.Y = value; }
        }

        public float ScaleZ
        {
            get { return m_Scale.Z; }
            set { m_Scale.Z = value; }
        }

        public Vector3 RotationXYZ
        {
            get { return m_RotationXYZ; }
            set { m_RotationXYZ = value; }
        }

        public float YawY
        {
            get { return m_RotationXYZ.Y; }
            set { m_RotationXYZ.Y = value; }
        }

        public float PitchX
        {
            get { return m_RotationXYZ.X; }
            set { m_RotationXYZ.X = value; }
        }

        public float RollZ
        {
            get { return m_RotationXYZ.Z; }
            set { m_RotationXYZ.Z = value; }
        }

        public Physics PhysicsData
        {
            get { return m_PhysicsData; }
            set { m_PhysicsData = value; }
        }
        #endregion
    }
}
