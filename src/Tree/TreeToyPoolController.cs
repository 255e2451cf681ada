/*
 * Stores the tree view passed to its constructor; its Zenject Initialize step does nothing.
 */
using Tree;
using UnityEngine;
using Zenject;

namespace Tree
{
    public class TreeToyPoolController : IInitializable
    {
        private readonly TreeView _view;

        public TreeToyPoolController(TreeView view)
        {
            _view = view;
        }

        public void Initialize()
        {
        }
    }
}
