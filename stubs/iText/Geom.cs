// Stand-in for iText 7's iText.Kernel.Geom: the rectangle, vector and line segment the project's callers use.
using System;

namespace iText.Kernel.Geom
{
    public class Rectangle
    {
        private readonly float x;
        private readonly float y;
        private readonly float width;
        private readonly float height;

        public Rectangle(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float GetWidth()
        {
            return width;
        }

        public float GetHeight()
        {
            return height;
        }
    }

    public class Vector
    {
        private readonly float[] values;

        public Vector(float x, float y, float z)
        {
            values = new[] { x, y, z };
        }

        public float Get(int index)
        {
            return values[index];
        }

        public Vector Subtract(Vector other)
        {
            return new Vector(values[0] - other.values[0], values[1] - other.values[1], values[2] - other.values[2]);
        }

        public Vector Cross(Vector other)
        {
            return new Vector(
                values[1] * other.values[2] - values[2] * other.values[1],
                values[2] * other.values[0] - values[0] * other.values[2],
                values[0] * other.values[1] - values[1] * other.values[0]);
        }

        public float Dot(Vector other)
        {
            return values[0] * other.values[0] + values[1] * other.values[1] + values[2] * other.values[2];
        }

        public Vector Normalize()
        {
            float length = (float)Math.Sqrt(Dot(this));
            return new Vector(values[0] / length, values[1] / length, values[2] / length);
        }
    }

    public class LineSegment
    {
        private readonly Vector startPoint;
        private readonly Vector endPoint;

        public LineSegment(Vector startPoint, Vector endPoint)
        {
            this.startPoint = startPoint;
            this.endPoint = endPoint;
        }

        public Vector GetStartPoint()
        {
            return startPoint;
        }

        public Vector GetEndPoint()
        {
            return endPoint;
        }
    }
}
