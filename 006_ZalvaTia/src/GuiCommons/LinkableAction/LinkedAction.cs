namespace GuiCommons.LinkableAction
{
    using GuiCommons.Exceptions;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents an action that might be linked whith others actions.
    /// </summary>
    public class LinkedAction
    {
        /// <summary>
        /// A list of parameters are passed as string. When ActionCall is executed they are first transformed into the the appriopriate values.
        /// </summary>
        public List<SimpleValue> ActionParameters
        {
            get; set;
        }
        /// <summary>
        /// The identifier corresponds to an action representing a method 
        /// </summary>
        public string ActionIdentifier
        {
            get; set;
        }

        /// <summary>
        /// The action represents a method (Mehtod: object, string,listString)
        /// </summary>
        public Action<object, string, List<SimpleValue>> ActionCall
        {
            get; set;
        }
        /// <summary>
        /// A linked action might be a set of other linked actions
        /// </summary>
        public List<LinkedAction> LinkedActionsList
        {
            // Only FromList sets this list. Once it is non-null the node is a group, and Evaluate
            // never runs its own ActionCall.
            get; private set;
        }

        /// <summary>
        /// The caller of the action should be passed here. For example the button but when a linked action contains several linked actions, all of them might have the same caller.
        /// </summary>
        public Object Caller { get; set; }

        /// <summary>
        /// The private constructor leaves the factory methods as the only way to create an
        /// instance.
        /// </summary>
        private LinkedAction()
        {
        }

        /// <summary>
        /// Recursively unblocking call  of  all links actions.
        /// The start action might contain other actions, this in turn might contain their own actions and so on...
        /// After the function returns, it is suposed that all pending actins have been executed.
        /// The calls of the actions must be unblocking until their ends. 
        /// </summary>
        /// <param name="linkedAction"></param>
        public static void Evaluate(LinkedAction linkedAction)
        {
            // Children run depth-first in list order, each finishing before the next starts. A
            // node must not contain itself, directly or through its children, or the recursion
            // never ends.
            if (linkedAction == null) return;
            if (linkedAction.LinkedActionsList == null && linkedAction.ActionCall == null)
                return;
            if (linkedAction.LinkedActionsList != null)
            {
                // Count is read on every pass, so actions appended to the list while it runs are
                // evaluated too. Null entries return at the first check of the nested call.
                for (int i = 0; i < linkedAction.LinkedActionsList.Count; i++)
                {
                    LinkedAction.Evaluate(linkedAction.LinkedActionsList[i]);
                }
                return;
            }
            linkedAction.ActionCall?.Invoke(linkedAction.Caller, linkedAction.ActionIdentifier, linkedAction.ActionParameters);
        }

        /// <summary>
        /// Runs a single action with the given list in place of ActionParameters. Group nodes are
        /// rejected with an exception, while null nodes and nodes without an action are ignored.
        /// </summary>
        public static void EvaluateSpecial(LinkedAction linkedAction, List<SimpleValue> list)
        {
            if (linkedAction == null) return;
            if (linkedAction.LinkedActionsList == null && linkedAction.ActionCall == null)
                return;
            if (linkedAction.LinkedActionsList != null)
            {
               throw new OperationNotPermitedException("EvaluateSpecial cannot be called on linked actions list!");
            }
            linkedAction.ActionCall?.Invoke(linkedAction.Caller, linkedAction.ActionIdentifier, list);
        }

        /// <summary>
        /// Create a linked action as the root of the stream of linked actions
        /// </summary>
        /// <param name="linkedActions">LinkedActions the So called root of the stream</param>
        /// <returns></returns>
        public static LinkedAction FromList(List<LinkedAction> linkedActions)
        {
            return new LinkedAction { LinkedActionsList = linkedActions };

        }

        /// <summary>
        /// Create a linked action from the given Action
        /// </summary>
        /// <param name="action">A method  must have tree parameters: caller, identifier, parameters</param>
        /// <param name="paramenters"></param>
        /// <param name="identifier"></param>
        /// <param name="caller"></param>
        /// <returns></returns>
        public static LinkedAction FromAction(Action<Object, string, List<SimpleValue>> action, List<SimpleValue> paramenters = null, string identifier = null, object caller = null)
        {
            return new LinkedAction { ActionCall = action, ActionParameters = paramenters, ActionIdentifier = identifier, Caller = caller };

        }

        /// <summary>
        /// Shortcut that leaves both parameters and caller null.
        /// </summary>
        public static LinkedAction FromAction(Action<Object, string, List<SimpleValue>> action, string identifier)
        {
            return FromAction(action, null, identifier);

        }

    }
}
