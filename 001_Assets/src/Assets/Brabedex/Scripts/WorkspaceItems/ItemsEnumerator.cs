/*
 * Enumerates the items of a tree from a given root, optionally skipping hidden items and
 * descending only into parents whose children are interactable. Children come from each parent's
 * Node.Children through EnqueueChildren, so GetChildren is never meant to run. The constructor
 * seeds the queue with the root when the base left it empty and the root passes the hidden filter.
 */
using Assets.Telriren.UnityUtils.Collections.Iterators;
using Assets.Telriren.UnityUtils.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    public class ItemsEnumerator : TreeEnumerator<ItemBase>
    {
        private readonly bool _enumerateHiddenItems;

        public ItemsEnumerator(ItemBase root, bool enumerateHiddenItems = true)
            : base(root)
        {
            _enumerateHiddenItems = enumerateHiddenItems;
            //root need to be created if it's visible to be hit tested.
            if (Queue.IsEmpty() && ShouldEnqueue(root))
            {
                Queue.Enqueue(root);
            }
        }

        protected override IEnumerable GetChildren(ItemBase item)
        {
            throw new NotImplementedException("Should not be called");
        }

        protected override bool ShouldEnqueue(ItemBase item)
        {
            // With enumerateHiddenItems true every item passes; otherwise only items that are not
            // hidden do.
            return _enumerateHiddenItems || !item.IsHidden;
        }

        protected override void EnqueueChildren(Queue<ItemBase> queue, ItemBase parent)
        {
            if (parent.IsChildrenInteractable)
            {
                // A hidden child is skipped together with its whole subtree, because it never
                // enters the queue.
                foreach (var child in parent.Node.Children)
                {
                    if (ShouldEnqueue(child.Item))
                    {
                        queue.Enqueue(child.Item);
                    }
                }
            }
        }
    }
}
