/*
 * Wraps an XACT audio engine with its wave bank and sound bank, held in static fields so every
 * instance shares the set loaded by the latest constructor. Cues are played by name, Update must
 * run regularly to drive the engine, and Shutdown disposes the banks before the engine.
 */
using Microsoft.Xna.Framework.Audio;

namespace Shooting_Range
{
    partial class Sound
    {
        static AudioEngine  m_Engine;
        static WaveBank     m_WaveBank;
        static SoundBank    m_SoundBank;

        public Sound()
        {
            m_Engine = new AudioEngine("Content\\Sound\\Egnar Sounds.xgs");
            m_WaveBank = new WaveBank(m_Engine, "Content\\Sound\\Wave Bank.xwb");
            m_SoundBank = new SoundBank(m_Engine, "Content\\Sound\\Sound Bank.xsb");
        }

        public void Play(string name)
        {
            m_SoundBank.PlayCue(name);
        }

        public void Stop(Cue cue)
        {
            cue.Stop(AudioStopOptions.Immediate);
        }

        public void Update()
        {
            m_Engine.Update();
        }

        public void Shutdown()
        {
            m_SoundBank.Dispose();
            m_WaveBank.Dispose();
            m_Engine.Dispose();
        }
    }
}
