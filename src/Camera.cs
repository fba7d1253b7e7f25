/*
 * Holds the settings of a perspective view: where the camera sits, the point it faces, its up
 * vector, vertical field of view, aspect ratio and clipping distances. It computes no matrices;
 * other code reads these values through the properties. Each vector can be set whole or one
 * component at a time.
 */
using System.Linq;
using Microsoft.Xna.Framework;

namespace Shooting_Range
{
    /// <summary>
    /// A plain mutable holder: nothing checks that the near plane is below the far plane or that
    /// the field of view and aspect ratio are positive.
    /// </summary>
    class Camera           
    {
        Vector3 m_WorldPosition;    // Position of the camera in world space.
        Vector3 m_LookAtPosition;   // Position in world space where the camera is facing.
        Vector3 m_Up;               // Roll of the camera, up vector.
        float m_FOV;                // Vertical FOV radians.
        float m_AspectRatio;        // a = width / heigth.
        float m_NearPlane;          // Camera near clipping plane, x units away from camera.
        float m_FarPlane;           // Camera far clipping plane, x units away from camera.

        /// <summary>
        /// Default view: the camera stands 300 units out on +Z, looking back at the origin with +Y
        /// up. 45 degrees becomes about 0.785 radians, and 1024/768 gives an aspect ratio of about
        /// 1.333, so the origin sits well inside the 0.1 to 1000 clipping range.
        /// </summary>
        public Camera()
        {
            m_WorldPosition = new Vector3(0, 0, 300);
            m_LookAtPosition = Vector3.Zero;
            m_Up = Vector3.Up;
            m_FOV = MathHelper.ToRadians(45.0f);
            m_AspectRatio = 1024f / 768f;
            m_NearPlane = 0.1f;
            m_FarPlane = 1000f;
        }

        /// <summary>
        /// Stores each argument as given. fov is in radians, as in the default constructor, not
        /// degrees.
        /// </summary>
        public Camera(Vector3 worldPosition, Vector3 lookAtPosition, Vector3 up, float fov, float aspectRatio, float nearPlane, float farPlane)
        {
            m_WorldPosition = worldPosition;
            m_LookAtPosition = lookAtPosition;
            m_Up = up;
            m_FOV = fov;
            m_AspectRatio = aspectRatio;
            m_NearPlane = nearPlane;
            m_FarPlane = farPlane;
        }

        public Vector3 WorldPosition
        {
            get { return m_WorldPosition; }
            set { m_WorldPosition = value; }
        }

        /// <summary>
        /// The component setters write straight into the Vector3 field, which C# allows because a
        /// struct field can be changed in place. The same assignment through the WorldPosition
        /// property is not allowed in C#, because a property returns a copy.
        /// </summary>
        public float WorldPositionX
        {
            get { return m_WorldPosition.X; }
            set { m_WorldPosition.X = value; }
        }

        public float WorldPositionY
        {
            get { return m_WorldPosition.Y; }
            set { m_WorldPosition.Y = value; }
        }

        public float WorldPositionZ
        {
            get { return m_WorldPosition.Z; }
            set { m_WorldPosition.Z = value; }
        }

        public Vector3 LookAtPosition
        {
            get { return m_LookAtPosition; }
            set { m_LookAtPosition = value; }
        }

        public float LookAtPositionX
        {
            get { return m_LookAtPosition.X; }
            set { m_LookAtPosition.X = value; }
        }

        public float LookAtPositionY
        {
            get { return m_LookAtPosition.Y; }
            set { m_LookAtPosition.Y = value; }
        }

        public float LookAtPositionZ
        {
            get { return m_LookAtPosition.Z; }
            set { m_LookAtPosition.Z = value; }
        }

        public Vector3 Up
        {
            get { return m_Up; }
            set { m_Up = value; }
        }

        public float UpX
        {
            get { return m_Up.X; }
            set { m_Up.X = value; }
        }

        public float UpY
        {
            get { return m_Up.Y; }
            set { m_Up.Y = value; }
        }

        public float UpZ
        {
            get { return m_Up.Z; }
            set { m_Up.Z = value; }
        }

        /// <summary>
        /// Radians, matching the MathHelper.ToRadians conversion in the default constructor.
        /// </summary>
        public float FOV
        {
            get { return m_FOV; }
            set { m_FOV = value; }
        }

        public float AspectRatio
        {
            get { return m_AspectRatio; }
            set { m_AspectRatio = value; }
        }

        public float NearPlane
        {
            get { return m_NearPlane; }
            set { m_NearPlane = value; }
        }

        public float FarPlane
        {
            get { return m_FarPlane; }
            set { m_FarPlane = value; }
        }
    }
}
