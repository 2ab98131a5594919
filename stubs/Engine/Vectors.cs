// Part of the stand-in for the game's engine (see README.md): vectors, angles and matrices.
using System;
using Microsoft.Xna.Framework;

namespace Engine
{
    public struct TVector2
    {
        public float X;
        public float Y;

        public TVector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public TVector2(Vector2 vector)
        {
            X = vector.X;
            Y = vector.Y;
        }

        public TVector2 Lerp(TVector2 target, float factor)
        {
            return new TVector2(X + (target.X - X) * factor, Y + (target.Y - Y) * factor);
        }

        public Vector2 ToXnaVector2()
        {
            return new Vector2(X, Y);
        }
    }

    public struct TVector3
    {
        public float X;
        public float Y;
        public float Z;

        public TVector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Direction of the vector in the XZ plane, measured from the Z axis toward the X axis.
        /// </summary>
        public TAngle AngleXZ
        {
            get { return new TAngle((float)Math.Atan2(X, Z), TAngle.EUnits.Radians); }
        }

        public TVector3 Lerp(TVector3 target, float factor)
        {
            return new TVector3(X + (target.X - X) * factor, Y + (target.Y - Y) * factor, Z + (target.Z - Z) * factor);
        }
    }

    public struct TAngle
    {
        public enum EUnits
        {
            Degrees,
            Radians
        }

        private float mDegrees;

        public TAngle(float value, EUnits units)
        {
            mDegrees = (units == EUnits.Degrees) ? value : value * 180.0f / (float)Math.PI;
        }

        public static TAngle Zero
        {
            get { return default(TAngle); }
        }

        internal float Radians
        {
            get { return mDegrees * (float)Math.PI / 180.0f; }
        }

        public TAngle GetScaled(float factor)
        {
            return new TAngle(mDegrees * factor, EUnits.Degrees);
        }

        public static TAngle Lerp(TAngle source, TAngle target, float factor)
        {
            return new TAngle(source.mDegrees + (target.mDegrees - source.mDegrees) * factor, EUnits.Degrees);
        }
    }

    /// <summary>
    /// Yaw, pitch and roll.
    /// </summary>
    public struct TAngle3
    {
        internal TAngle Yaw;
        internal TAngle Pitch;
        internal TAngle Roll;

        public TAngle3(TAngle yaw, TAngle pitch, TAngle roll)
        {
            Yaw = yaw;
            Pitch = pitch;
            Roll = roll;
        }
    }

    /// <summary>
    /// A transform; the stand-in keeps only the translation it is made from.
    /// </summary>
    public struct TMatrix
    {
        internal TVector3 Translation;

        public TMatrix(TVector3 translation)
        {
            Translation = translation;
        }
    }
}
