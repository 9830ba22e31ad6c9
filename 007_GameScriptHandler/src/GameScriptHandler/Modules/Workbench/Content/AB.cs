/*
 * Creates content objects for the active workbench and links them together by string id. Each
 * Create method builds one instance and, where it takes a size argument, sets it. It then stores
 * the instance in the active bench's ContentBench under a fresh GUID string and returns that id.
 * CreateABSetA and CreateABSetB look up a container and a child by those ids and assign the child
 * to the container's A or B slot. Both objects must therefore be created in the same active bench
 * before they are linked. These returned ids are also what Helpers.Content and Helpers.Tooltip
 * take.
 */
using GameData;
using GuiCommons;
using GuiCommons.Types;
using GuiControls.Controls;
using GuiCommons.LinkableAction;
using GuiControls.ContentV2;
using System;

namespace GameScriptHandler.Modules.Workbench.Content
{
    public static class AB
    {
        #region AB
        /// <summary>
        /// Each call produces a new GUID string, so repeated calls give distinct ids. The id is
        /// stored only in the bench that is active at this moment, and later lookups search
        /// whichever bench is active then.
        /// </summary>
        public static string CreateLR(int leftWidth)
        {
            var gameData = GameData.Singleton.Instance.GameData;
            var control = new LR();
            control.AbsoluteSet = leftWidth;

            IGuestContent result = control;
            var id = Guid.NewGuid().ToString();

            gameData.WorkbenchManager.ActiveBench.ContentBench.Set(id, result);
            return id;
        }

        /// <summary>
        /// Follows the same store-and-return-id path with a different type. The int argument is
        /// written to AbsoluteSet unchanged.
        /// </summary>
        public static string CreateLRReverse(int rightWidth)
        {
            var gameData = GameData.Singleton.Instance.GameData;
            var control = new LRr();
            control.AbsoluteSet = rightWidth;

            IGuestContent result = control;
            var id = Guid.NewGuid().ToString();

            gameData.WorkbenchManager.ActiveBench.ContentBench.Set(id, result);
            return id;
        }

        /// <summary>
        /// The float goes to PercentSet rather than AbsoluteSet and is passed through without any
        /// range check here.
        /// </summary>
        public static string CreateLRPercent(float leftPercent)
        {
            var gameData = GameData.Singleton.Instance.GameData;
            var control = new LRp();
            control.PercentSet = leftPercent;

            IGuestContent result = control;
            var id = Guid.NewGuid().ToString();

            gameData.WorkbenchManager.ActiveBench.ContentBench.Set(id, result);
            return id;
        }

        /// <summary>
        /// The explicit cast to DoubleBase throws InvalidCastException if abId names content of
        /// another type. When the lookup yields null, the cast also gives null and the assignment
        /// is skipped. The child lookup result is assigned as returned, with no null check of its
        /// own.
        /// </summary>
        public static void CreateABSetA(string abId, string aId)
        {
            var gameData = GameData.Singleton.Instance.GameData;
            var ab = (DoubleBase)gameData.WorkbenchManager.ActiveBench.ContentBench.Get(abId);
            var a = gameData.WorkbenchManager.ActiveBench.ContentBench.Get(aId);

            if (ab != null)
            {
                ab.A = a;
            }
        }

        /// <summary>
        /// Same steps as CreateABSetA but fills the B slot. Setting A and setting B are independent
        /// calls and may come in either order.
        /// </summary>
        public static void CreateABSetB(string abId, string bId)
        {
            var gameData = GameData.Singleton.Instance.GameData;
            var ab = (DoubleBase)gameData.WorkbenchManager.ActiveBench.ContentBench.Get(abId);
            var b = gameData.WorkbenchManager.ActiveBench.ContentBench.Get(bId);

            if (ab != null)
            {
                ab.B = b;
            }
        }

        /// <summary>
        /// Same path as CreateLR with a different type; the int is written to AbsoluteSet
        /// unchanged.
        /// </summary>
        public static string CreateTB(int topHeight)
        {
            var gameData = GameData.Singleton.Instance.GameData;
            var control = new TB();
            control.AbsoluteSet = topHeight;

            IGuestContent result = control;
            var id = Guid.NewGuid().ToString();

            gameData.WorkbenchManager.ActiveBench.ContentBench.Set(id, result);
            return id;
        }

        public static string CreateTBReverse(int bottomHeight)
        {
            var gameData = GameData.Singleton.Instance.GameData;
            var control = new TBr();
            control.AbsoluteSet = bottomHeight;

            IGuestContent result = control;
            var id = Guid.NewGuid().ToString();

            gameData.WorkbenchManager.ActiveBench.ContentBench.Set(id, result);
            return id;
        }

        public static string CreateTBPercent(float topPercent)
        {
            var gameData = GameData.Singleton.Instance.GameData;
            var control = new TBp();
            control.PercentSet = topPercent;

            IGuestContent result = control;
            var id = Guid.NewGuid().ToString();

            gameData.WorkbenchManager.ActiveBench.ContentBench.Set(id, result);
            return id;
        }
        #endregion

        /// <summary>
        /// Takes no size argument but otherwise follows the same store-and-return-id path as the
        /// other creators.
        /// </summary>
        public static string CreateFN()
        {
            var gameData = GameData.Singleton.Instance.GameData;
            var control = new FN();

            IGuestContent result = control;
            var id = Guid.NewGuid().ToString();

            gameData.WorkbenchManager.ActiveBench.ContentBench.Set(id, result);
            return id;
        }
    }
}
