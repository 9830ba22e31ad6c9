/*
 * Schedules named jobs to run after a delay measured against the game's play time, and fires them
 * from the per-frame UpdateBeforeInput hook. AddJob stores either a string action, which is sent
 * as an external call through the pipeline, or a LinkedAction, which is evaluated directly.
 * CancelJob and Clear drop pending jobs. Access to the job list goes through a lock on a static
 * object shared by every Chronos instance. The remaining control overrides are empty or return
 * false or zero, so the control draws nothing and ignores input.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using GuiCommons.Input;
using GuiCommons.LinkableAction;
using GuiCommons.Messaging;
using GuiCommons.Types;
using GuiControls.Content;
using GuiControls.Controls;

#endregion // Using Directives

namespace GameControls.Controls.CommonGui
{
    /// <summary>
    /// » Add methods:
    /// » AddJob: delay in miliseconds, linked action
    /// » CancelJob: name
    /// » Clear
    ///
    /// » Each frame updates compares witgh current time and fires corresponding events.
    /// </summary>
    public class Chronos : SimpleControl
    {
        /// <summary>
        /// Pending jobs kept in insertion order, not sorted by due time. A job leaves the list when
        /// it fires or is cancelled.
        /// </summary>
        private readonly List<Job> _jobs = new List<Job>();

        /// <summary>
        /// ExecutionMoment is an absolute play time in PlayTime's units. For example, a delay of
        /// 500 added at play time 12000 gives 12500, and the job becomes due on the first update
        /// where PlayTime is at least 12500.
        /// </summary>
        public void AddJob(string name, int delay, string linkedAction)
        {
            lock (syncRoot)
            {
                var newJob = new Job()
                {
                    Name = name,
                    ExecutionMoment = delay + GameData.Singleton.Instance.GameData.PlayTime,
                    Action = linkedAction
                };
                _jobs.Add(newJob);
            }
        }

        /// <summary>
        /// Same scheduling as the string overload. The LinkedAction is stored in ActionAlt and is
        /// evaluated directly instead of sent as an external call.
        /// </summary>
        public void AddJob(string name, int delay, LinkedAction linkedAction)
        {
            lock (syncRoot)
            {
                var newJob = new Job()
                {
                    Name = name,
                    ExecutionMoment = delay + GameData.Singleton.Instance.GameData.PlayTime,
                    ActionAlt = linkedAction
                };
                _jobs.Add(newJob);
            }
        }

        /// <summary>
        /// Removes only the first job whose name matches and then returns. AddJob does not reject
        /// repeated names, so later jobs with the same name stay scheduled. An unknown name does
        /// nothing.
        /// </summary>
        public void CancelJob(string name)
        {
            lock (syncRoot)
            {
                for (int i = 0; i < _jobs.Count; ++i)
                {
                    if (_jobs[i].Name == name)
                    {
                        _jobs.RemoveAt(i);
                        return;
                    }
                }
            }
        }

        public void Clear()
        {
            lock (syncRoot)
            {
                _jobs.Clear();
            }
        }

        /// <summary>
        /// Static, so one lock is shared by all Chronos instances even though each instance has its
        /// own job list.
        /// </summary>
        private static readonly object syncRoot = new object();

        /// <summary>
        /// At most one due job fires per call, because the loop breaks after the first match. Jobs
        /// are checked in list order, so two jobs due on the same frame fire on two consecutive
        /// updates.
        /// </summary>
        private void FireScheduledJobs()
        {
            lock (syncRoot)
            {
                var currentTime = GameData.Singleton.Instance.GameData.PlayTime;

                for (var i = 0; i < _jobs.Count; ++i)
                {
                    var job = _jobs[i];
                    if (job.ExecutionMoment <= currentTime)
                    {
                        // The job is removed before its actions run, and the break keeps the
                        // shifted indexes from being read. The actions run while the lock is held;
                        // C# locks are reentrant on the same thread, so an action that
                        // synchronously calls AddJob or CancelJob is not blocked.
                        _jobs.RemoveAt(i);
                        // Each AddJob overload fills only one of the two actions and leaves the
                        // other null, so both are handed on here.
                        FireJob(job.Action);
                        FireJob(job.ActionAlt);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Null or empty strings are skipped, which is the case for jobs added with a LinkedAction.
        /// </summary>
        private void FireJob(string action)
        {
            var linkedAction = action;
            if (!String.IsNullOrEmpty(linkedAction))
            {
                Pipeline.Instance.FirerMakeExternalCall(this, new MakeExternalCallEventArgs()
                {
                    ExternalCall = linkedAction
                });
            }
        }

        /// <summary>
        /// The value is passed to Evaluate as is; for jobs added with a string it is null.
        /// </summary>
        private void FireJob(LinkedAction action)
        {
            GuiCommons.LinkableAction.LinkedAction.Evaluate(action);
        }

        #region Overriden methods

        /// <summary>
        /// Does not call the base method, so job scheduling is the only per-frame work this control
        /// does.
        /// </summary>
        public override void UpdateBeforeInput()
        {
            FireScheduledJobs();
        }

        #endregion

        #region Not implemen

        protected override void DoFireClick(object sender)
        {
        }

        protected override void DoFireMouseDrag(object sender)
        {
        }

        public override void Draw()
        {
        }

        protected override void DrawBorder()
        {
        }

        protected override void DrawConent()
        {
        }

        protected override void DrawFace()
        {
        }

        public override void DrawToTexture()
        {
        }

        protected override void EvaluateHasAction()
        {
        }

        protected override void FireMouseDown()
        {
        }

        protected override void FireMouseDrag()
        {
        }

        protected override void FireMouseNotOver()
        {
        }

        protected override void FireMouseOver()
        {
        }

        protected override void FireMouseUp()
        {
        }

        protected override void FireTrueMouseDown()
        {
        }

        protected override void FireTrueMouseUp()
        {
        }

        protected override float GetTransparency()
        {
            return 0f;
        }

        public override void Init()
        {
        }

        /// <summary>
        /// Always false, so the control never counts as hovered.
        /// </summary>
        protected override bool IsMouseOver(MouseState mouseState)
        {
            return false;
        }

        public override void LoadContent()
        {
        }

        public override void LockHeight(int value)
        {
        }

        public override void LockWidth(int value)
        {
        }

        protected override void MonitorMouseEvents()
        {
        }

        public override void Offset(int x, int y)
        {
        }

        public override void ProcessInput()
        {
        }

        public override void Refresh()
        {
        }

        protected override void SetDefaultState()
        {
        }

        protected override void SetHoveredState()
        {
        }

        protected override void SetMouseDownState()
        {
        }

        protected override bool ShouldFireClick()
        {
            return false;
        }

        protected override bool ShouldTooltipAvailable(object source)
        {
            return false;
        }

        public override void UpdateAfterInput()
        {
        }

        protected override void UpdateMyViewport()
        {
        }

        #endregion

        #region Job class

        /// <summary>
        /// Holds one scheduled entry. Name is used by CancelJob, and ExecutionMoment is the
        /// absolute play time at which the job becomes due.
        /// </summary>
        private class Job
        {
            public string Name { get; set; }
            public int ExecutionMoment { get; set; }
            public string Action { get; set; }
            public LinkedAction ActionAlt { get; set; }
        }

        #endregion
    }
}
