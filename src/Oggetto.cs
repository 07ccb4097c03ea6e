/*
 * Plain mutable record for one sprite: texture, position, centre, radius, active flag, per-step
 * speed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TorsaZa
{
    public class Oggetto
    {
        public Texture2D texture;
        public Vector2 posizione;
        public Vector2 centro;
        public float raggio;
        public bool vivo;
        public float velocità;
    }
}
