/*
 * Holds the mutable state of one game session: timers, restore points, interactors, string values,
 * a random number generator, notification, cache, subscription and bench managers, plus concurrent
 * queues and maps for calls and tasks that may be shared across threads. The constructor calls
 * Reset, which gives each of these containers a new empty instance, so a new object and a reset
 * one start from the same state. Newtonsoft.Json skips the three JsonIgnore members, so they come
 * back unset after deserialization.
 */
using System.Collections.Concurrent;
using BrileDex;
using GameData.IO;
using GameData.Notifications;
using GameData.SoundsBench;
using GameData.Workbench;
using GuiCommons.Serialization;
using GuiCommons.Types;
using GuiCommons;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading;
using GuiCommons.LinkableAction;

namespace GameData
{
    public class AllGameData
    {
        [JsonIgnore()]
        public LinkedAction SignalForwarder { get; set; }
        [JsonIgnore()]
        public LinkedAction SignalForwarderCustom { get; set; }
        [JsonIgnore()]
        public IGameDataOps2 GameDataOps2 { get; set; }
        public IExtensionData ExtensionData { get; set; }
        #region Constructors
        public AllGameData()
        {
            // Reset is the one place that creates the collections, so without this call every
            // collection property would start as null.
            Reset();
        }
        #endregion Constructors
        #region Instance Members
        public bool IsGameStarted { get; set; }
        public int PlayTime { get; set; }
        public TimeTracker GameTime { get; set; }
        /// <summary>
        /// Tracer and Developer are created here and not in Reset, so a reset keeps their existing
        /// instances.
        /// </summary>
        public Tracer Tracer { get; set; } = new Tracer();

        public Developer Developer { get; set; } = new Developer();

        public Stack<string> RestorePoints { get; set; }
        public List<Interactor> Interactors { get; set; }
        public Dictionary<string, string> StringValues { get; set; }
        public RandomNumberGenerator RandomNumberGenerator { get; set; }
        public NotificationsPool NotificationsPool { get; set; }
        public ConcurrentQueue<string> SyncCallsQueue { get; set; }
        public ConcurrentQueue<LinkedAction> SyncCallsQueueAlt { get; set; }
        public ConcurrentDictionary<string, CancellationTokenSource> ThreadCancellationSources { get; set; }
        public ConcurrentDictionary<string, TaskReferenceData> RunningTasks { get; set; }
        public DiskCache DiskCache { get; set; }
        public Subscriptions Subscriptions { get; set; }
        public WorkbenchManager WorkbenchManager { get; set; }
        public SoundsbenchManager SoundsbenchManager { get; set; }
        
        /// <summary>
        /// Adds duration to the current minute count, e.g. 30 on a GameMinute of 600 gives 630.
        /// Reset creates GameTime, so this works right after construction.
        /// </summary>
        public void PassGameTimer(int duration)
        {
            GameTime.GameMinute += duration;
        }

        /// <summary>
        /// Assigns new instances rather than clearing the old ones. Code that still holds a
        /// previous queue or dictionary keeps that old object with its old contents.
        /// </summary>
        public void Reset()
        {
            IsGameStarted = false;
            PlayTime = 0;
            GameTime = new TimeTracker();
            RestorePoints = new Stack<string>();
            Interactors = new List<Interactor>();
            StringValues = new Dictionary<string, string>();
            RandomNumberGenerator = new RandomNumberGenerator();
            NotificationsPool = new NotificationsPool();
            SyncCallsQueue = new ConcurrentQueue<string>();
            SyncCallsQueueAlt = new ConcurrentQueue<LinkedAction>();
            ThreadCancellationSources = new ConcurrentDictionary<string, CancellationTokenSource>();
            RunningTasks = new ConcurrentDictionary<string, TaskReferenceData>();

            DiskCache = new DiskCache();

            Subscriptions = new Subscriptions();
            WorkbenchManager = new WorkbenchManager();
            SoundsbenchManager = new SoundsbenchManager();
            
            // Only SignalForwarder is cleared here. SignalForwarderCustom, GameDataOps2,
            // ExtensionData, Tracer and Developer keep their values across a reset.
            SignalForwarder = null;
        }
        #endregion Instance Members
    }
}
