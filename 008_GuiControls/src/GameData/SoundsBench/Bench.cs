/*
 * Keeps a pool of sounds keyed by channel and moves each through a lifecycle on every Update call:
 * waiting out a start delay, playing through SoundPlayer, detecting the end, queueing its stop
 * actions, then disposing the channel and removing it. Callers must read LinkedActionsToBeCalled
 * and LinkedActionsToBeCalledAlt between Update calls, because each call replaces them. The
 * effective volume sent to the player is zero when the bench is muted, and otherwise bench volume
 * times the sound's own volume. Pause state combines a system-wide flag with each sound's own
 * flag.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using GuiCommons.LinkableAction;

namespace GameData.SoundsBench {
    public class Bench {
        public Bench() {
        }

        public List<string> LinkedActionsToBeCalled { get; set; } = new List<string>();
        public List<LinkedAction> LinkedActionsToBeCalledAlt { get; set; } = new List<LinkedAction>();

        private readonly ConcurrentDictionary<string, SoundData> _soundsPool =
            new ConcurrentDictionary<string, SoundData>();

        private float _benchVolume = 0.99f;
        private bool _systemPaused;
        private bool _benchMuted;

        // Препарируем звуки на предмет выполнения задумок.
        public void Update() {
            // Both lists are replaced even when paused, so actions queued on the previous call are
            // dropped here whether or not anyone read them.
            LinkedActionsToBeCalled = new List<string>();
            LinkedActionsToBeCalledAlt = new List<LinkedAction>();

            // Ничего не обновляем если игра на паузе.
            if (_systemPaused) {
                return;
            }

            // Keys are copied to an array because branches below remove entries from the pool
            // while looping.
            string[] soundKeys = _soundsPool.Keys.ToArray();

            foreach (string soundKey in soundKeys) {
                SoundData data = _soundsPool[soundKey];
                data.Update();

                // A sound starts once its start delay is at or below zero, unless it was already
                // ended. Example: a bench volume of 0.99 and a sound volume of 0.5 give 0.495, or
                // 0 while the bench is muted.
                if (!data.IsStarted && data.DelayBeforeStartLeft <= 0 && !data.IsEnded) {
                    data.IsStarted = true;

                    SoundPlayer.Play(data.Channel, data.CM, data.ResoureId,
                        _benchMuted ? 0f : _benchVolume * data.VolumeSetDirectly,
                        data.LoopForever);
                }
                else if (data.IsStarted && !data.IsEnded) {
                    // Изменения состояний звука.
                    SoundPlayer.TrySetVolume(data.Channel,
                        _benchMuted ? 0f : _benchVolume * data.VolumeSetDirectly);

                    // The end is polled from the player; if the after-stop delay is already at or
                    // below zero, the same call queues the stop actions.
                    data.IsEnded = SoundPlayer.IsEnded(data.Channel);

                    if (data.IsEnded && data.DelayAfterStopLeft <= 0 && !data.IsDisposable) {
                        // The flag is set before queueing so the actions are added once; the entry
                        // is disposed and removed on a later Update by the last branch.
                        data.IsDisposable = true;
                        string linkedAction = data.LinkedActionOnStop;
                        LinkedActionsToBeCalled.Add(linkedAction);
                        LinkedActionsToBeCalledAlt.Add(data.LinkedActionOnStopAlt);
                    }
                }
                else if (data.IsEnded && data.DelayAfterStopLeft <= 0 && !data.IsDisposable) {
                    // This branch handles ended sounds on later calls: those still waiting out
                    // DelayAfterStopLeft, those force-stopped, and those stopped before starting,
                    // since Stop marks them as both started and ended.
                    data.IsDisposable = true;
                    string linkedAction = data.LinkedActionOnStop;
                    LinkedActionsToBeCalled.Add(linkedAction);
                    LinkedActionsToBeCalledAlt.Add(data.LinkedActionOnStopAlt);
                }
                else if (data.IsDisposable) {
                    //удаляем звук
                    SoundPlayer.Dispose(data.Channel);
                    SoundData tmp;
                    // Disposal happens one Update after the actions were queued.
                    _soundsPool.TryRemove(data.Channel, out tmp);
                }
            }
        }

        /// <summary>
        /// Returns true only when the flag actually changes. Each sound stays paused if either the
        /// system or its own direct pause asks for it, so unpausing the system leaves directly
        /// paused sounds paused.
        /// </summary>
        public bool SystemPausedChanged(bool paused) {
            bool result = _systemPaused != paused;

            if (result) {
                _systemPaused = paused;
                string[] soundKeys = _soundsPool.Keys.ToArray();

                foreach (string soundKey in soundKeys) {
                    SoundData data = _soundsPool[soundKey];
                    SoundPlayer.TryPause(data.Channel, data.IsPausedDirectly || paused);
                }
            }

            return result;
        }

        /// <summary>
        /// Set the volume[0; 1] of all sounds in the Bench. Real volume of the sound = sound original volume * benchVolume.
        /// </summary>
        public void SetBenchVolume(float volume) {
            // The value is not clamped; playing sounds pick it up on the next Update or on
            // SystemVolumeChanged.
            _benchVolume = volume;
        }

        public void SetBenchMute(bool mute) {
            // Like the volume, the mute takes effect when the volume is next pushed, by Update or
            // SystemVolumeChanged.
            _benchMuted = mute;
        }

        /// <summary>
        /// Pushes the effective volume to every pooled channel, including sounds not yet started or
        /// already ended.
        /// </summary>
        public void SystemVolumeChanged() {
            string[] soundKeys = _soundsPool.Keys.ToArray();

            foreach (string soundKey in soundKeys) {
                SoundData data = _soundsPool[soundKey];

                SoundPlayer.TrySetVolume(data.Channel,
                    _benchMuted ? 0f : _benchVolume * data.VolumeSetDirectly);
            }
        }

        public void SystemMuteChanged(bool muted) {
            string[] soundKeys = _soundsPool.Keys.ToArray();

            foreach (string soundKey in soundKeys) {
                SoundData data = _soundsPool[soundKey];

                // Passes the system mute flag together with the effective bench volume for the
                // player to apply.
                SoundPlayer.TryMute(data.Channel,
                    muted, _benchMuted ? 0f : _benchVolume * data.VolumeSetDirectly);
            }
        }

        public void AddSound(string channel, string cm, string resourceId, float volume,
            bool loop, int delayStart, string linkedAction, int delayLinkedAction) {
            // Both delay counters start at their full values. The alternative action is left at
            // its default, and Update still queues that default into the alternative list.
            SoundData data = new SoundData {
                Channel = channel,
                CM = cm,
                ResoureId = resourceId,

                VolumeSetDirectly = volume,
                LoopForever = loop,

                DelayBeforeStart = delayStart,
                DelayBeforeStartLeft = delayStart,

                LinkedActionOnStop = linkedAction,
                DelayAfterStop = delayLinkedAction,
                DelayAfterStopLeft = delayLinkedAction,

                IsDisposable = false,
                IsPausedDirectly = false,
                IsStoppedDirectly = false,
                IsStarted = false
            };


            if (_soundsPool.ContainsKey(channel)) {
                // An existing sound on this channel is stopped without firing its action and
                // removed, so TryAdd below succeeds; the replaced sound's stop action is lost.
                Stop(channel, false);
            }

            _soundsPool.TryAdd(data.Channel, data);
        }

        public void AddSound(string channel, string cm, string resourceId, float volume,
            bool loop, int delayStart, LinkedAction linkedAction, int delayLinkedAction) {
            // Mirror of the string overload. Here the string action stays at its default, and
            // Update queues it alongside this LinkedAction.
            SoundData data = new SoundData {
                Channel = channel,
                CM = cm,
                ResoureId = resourceId,

                VolumeSetDirectly = volume,
                LoopForever = loop,

                DelayBeforeStart = delayStart,
                DelayBeforeStartLeft = delayStart,

                LinkedActionOnStopAlt = linkedAction,
                DelayAfterStop = delayLinkedAction,
                DelayAfterStopLeft = delayLinkedAction,

                IsDisposable = false,
                IsPausedDirectly = false,
                IsStoppedDirectly = false,
                IsStarted = false
            };


            if (_soundsPool.ContainsKey(channel)) {
                Stop(channel, false);
            }

            _soundsPool.TryAdd(data.Channel, data);
        }

        public void Pause(string channel, bool paused) {
            if (!_soundsPool.ContainsKey(channel)) {
                return;
            }

            SoundData data = _soundsPool[channel];
            // The direct flag is always recorded so SystemPausedChanged can combine it. It is only
            // forwarded to the player while the sound is playing.
            data.IsPausedDirectly = paused;

            if (data.IsStarted && !data.IsEnded) {
                SoundPlayer.TryPause(data.Channel, paused);
            }
        }

        /// <summary>
        /// Остановить звук.
        /// fireLinkedAction = true - вызвать метод по завершении звука.
        /// </summary>
        /// <param name="fireLinkedAction">Should invoke a linked action?.</param>
        public void Stop(string channel, bool fireLinkedAction) {
            if (!_soundsPool.ContainsKey(channel)) {
                return;
            }

            SoundData data = _soundsPool[channel];
            // There are three outcomes. An unstarted sound with fireLinkedAction is marked started
            // and ended, so a later Update queues its actions without it ever playing. Without
            // fireLinkedAction the sound is disposed and removed at once, with no actions. A
            // started sound is force-stopped, and Update later queues its actions after the delay.
            data.IsEnded = true;

            if (!data.IsStarted && fireLinkedAction) {
                data.IsStarted = true;
                return;
            }

            if (!fireLinkedAction) {
                data.IsDisposable = true;
                SoundPlayer.Dispose(data.Channel);
                SoundData tmp;
                _soundsPool.TryRemove(data.Channel, out tmp);
                return;
            }

            SoundPlayer.TryForceStop(data.Channel);
        }

        /// <summary>
        /// Stops every sound without firing actions, which disposes and removes each one.
        /// </summary>
        public void Clear() {
            string[] soundKeys = _soundsPool.Keys.ToArray();

            foreach (string soundKey in soundKeys) {
                SoundData data = _soundsPool[soundKey];
                Stop(data.Channel, false);
            }
        }

        /// <summary>
        /// True while any entry remains, including ended sounds still waiting to be disposed.
        /// </summary>
        public bool HasContent() {
            return _soundsPool.Count != 0;
        }
    }
}
