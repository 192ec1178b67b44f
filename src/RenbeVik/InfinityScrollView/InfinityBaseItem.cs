/*
 * Base component for items in an infinity scroll view: Reload binds the item to its view and a
 * position index, and subclasses can override Reload and SelfReload to refresh their content.
 */
using UnityEngine;

namespace RenbeVik.InfinityScrollView
{
    public class InfinityBaseItem : MonoBehaviour
    {
        InfinityScrollView    infinityScrollView;
        /// <summary>
        /// int.MinValue marks an item that has never been bound by Reload.
        /// </summary>
        private int           index = int.MinValue;
        
        public int Index
        {
            get => index;
            private set => index = value;
        }

        public InfinityScrollView GetInfinityScrollView()
        {
            return infinityScrollView;
        }

        public virtual void Reload(InfinityScrollView infinity, int _index)
        {
            infinityScrollView = infinity;
            Index = _index;
        }

        public virtual void SelfReload()
        {
            // An item not yet bound by Reload still holds int.MinValue here.
            if (Index == int.MinValue)
            {
                return;
            }
        }
    }
}
