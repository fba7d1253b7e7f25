/*
 * Loads seven sound effects through the content manager when constructed, then plays them by name.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Shooting_Range
{
    partial class Sound
    {
        private Dictionary<string, SoundEffect> m_SEs;

        public Sound(ContentManager contentManager)
        {
            m_SEs = new Dictionary<string, SoundEffect>();
            // Some keys differ from their asset names, such as "Fail" for Sounds/wrong and
            // "Success" for Sounds/Timer_Success.
            m_SEs["Pump"] = contentManager.Load<SoundEffect>("Sounds/Pump");
            m_SEs["Shot"] = contentManager.Load<SoundEffect>("Sounds/Shot");
            m_SEs["Hit"] = contentManager.Load<SoundEffect>("Sounds/hit");
            m_SEs["Fail"] = contentManager.Load<SoundEffect>("Sounds/wrong");
            m_SEs["Death"] = contentManager.Load<SoundEffect>("Sounds/Death");
            m_SEs["Timer"] = contentManager.Load<SoundEffect>("Sounds/Timer");
            m_SEs["Success"] = contentManager.Load <SoundEffect>("Sounds/Timer_Success");
        }

        public void Play(string name, float volume, float pitch, float pan)
        {
            // An unknown name throws KeyNotFoundException. Volume, pitch and pan go straight to
            // SoundEffect.Play.
            m_SEs[name].Play(volume, pitch, pan);
        }
    }
}
