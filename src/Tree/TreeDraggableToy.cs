/*
 * A draggable decoration sprite. Init places it under the toy pool, finds a camera on or under the
 * root, and sets the sprite and collider size. It then either picks the toy up or drops it on the
 * tree. While the toy is picked, Update moves it to the mouse as long as button 0 is held, and
 * calls OnRelease once the button is up. CState is set from outside by TreeToyTrigger, and
 * OnRelease reads it to decide the outcome: remove the toy through RemoveBtn, snap it onto the
 * tree outline, or simply release it. Picking switches every store button to remove mode;
 * releasing switches them back.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using Zenject;

namespace Tree
{
    public class TreeDraggableToy : MonoBehaviour
    {
        /// <summary>
        /// Sprite tints for each CState: white on the tree, red over a remove button, grey anywhere
        /// else.
        /// </summary>
        private static Color _insideColor = new Color(1f, 1f, 1f);
        private static Color _removeColor = new Color(1f, 0.25f, 0.25f);
        private static Color _outsideColor = new Color(0.5f, 0.5f, 0.5f);
        [Inject]
        private TreeView _view;

        private Transform _tf;
        private Transform _camTf;
        private Camera _cam;
        [SerializeField]
        private TreeDecorKind _kind;
        [SerializeField]
        private DragState __pickState = DragState.Released;
        /// <summary>
        /// Sprite scale while the toy is held; it is reset to 1 when the pick state leaves Picked.
        /// </summary>
        [SerializeField]
        private const float _pickedScale = 3.0f;
        [SerializeField]
        private ColliderState __onTreeState;

        [Inject]
        private TreeDecorDataView _treeDataView;
        [SerializeField]
        private BoxCollider _pickCollider;
        [SerializeField]
        private tk2dSprite _sprite;
        [SerializeField]
        private GameObject _trigger;

        public TreeDecorKind Kind
        {
            get { return _kind; }
        }

        public Collider PickCollider
        {
            get { return _pickCollider; }
        }

        /// <summary>
        /// Picked shows the trigger object, enlarges the sprite threefold and puts every store
        /// button in remove mode. Any other value hides the trigger, restores scale 1 and puts the
        /// buttons back in store mode.
        /// </summary>
        private DragState _pickState
        {
            get { return __pickState; }
            set
            {
                __pickState = value;
                switch (__pickState)
                {
                    case DragState.Picked:
                        {
                            _trigger.SetActive(true);
                            _sprite.scale = Vector3.one * _pickedScale;
                            foreach (TreeStoreButton _btn in _view.StoreButtons)
                            {
                                _btn.SwitchMode(TreeStoreButtonMode.RemoveMode);
                            }
                            break;
                        }
                    default:
                        {
                            _trigger.SetActive(false);
                            _sprite.scale = Vector3.one;
                            foreach (TreeStoreButton _btn in _view.StoreButtons)
                            {
                                _btn.SwitchMode(TreeStoreButtonMode.StoreMode);
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Setting this also recolours the sprite, so the colour always follows the latest state.
        /// </summary>
        public ColliderState CState
        {
            get { return __onTreeState; }
            set
            {
                __onTreeState = value;
                switch (value)
                {
                    case ColliderState.OnTree:
                        _sprite.color = _insideColor;
                        break;
                    case ColliderState.OverRemoveBtn:
                        _sprite.color = _removeColor;
                        break;
                    default:
                        _sprite.color = _outsideColor;
                        break;
                }
            }
        }

        /// <summary>
        /// Assigned by TreeToyTrigger when the toy touches a store button's remove collider. It is
        /// not cleared when the toy leaves that collider.
        /// </summary>
        public TreeStoreButton RemoveBtn;

        /// <summary>
        /// With a UI item (a real press), a coroutine forces OutsideTheTree at the end of the
        /// frame. Init calls this without an argument and sets CState itself.
        /// </summary>
        private void OnDown(tk2dUIItem obj = null)
        {
            _pickState = DragState.Picked;
            if (obj != null)
            {
                StartCoroutine(JumpOutBlock());
            }
        }

        /// <summary>
        /// Runs at the end of the frame, so it overrides any CState that trigger callbacks set
        /// earlier in that frame.
        /// </summary>
        private IEnumerator JumpOutBlock()
        {
            yield return new WaitForEndOfFrame();
            CState = ColliderState.OutsideTheTree;
        }

        /// <summary>
        /// Depth order is updated first. Its last argument is false only when the toy is dropped
        /// over a remove button.
        /// </summary>
        private void OnRelease(tk2dUIItem obj = null)
        {
            _view.DepthOrderScript.Change(Kind, _tf, CState != ColliderState.OverRemoveBtn);

            switch (CState)
            {
                // Removal goes through the button the trigger recorded. The pick state is not
                // changed here.
                case ColliderState.OverRemoveBtn:
                    {
                        if (RemoveBtn != null)
                        {
                            RemoveBtn.Remove(this);
                            foreach (TreeStoreButton _btn in _view.StoreButtons)
                            {
                                _btn.SwitchMode(TreeStoreButtonMode.StoreMode);
                            }
                        }
                        break;
                    }
                // A toy dropped off the tree is pulled onto the nearest part of the tree outline,
                // then marked as on the tree and released.
                case ColliderState.OutsideTheTree:
                    {
                        // Outline points are local to the collider; scaling them by the collider's
                        // lossy scale and adding the offset moves them into the frame of the
                        // camera position.
                        var points = _view.TreeCollider.points;
                        var offset = (_view.TreeColliderTransform.position - _camTf.position).ToV2();
                        var colliderScale = _view.TreeColliderTransform.lossyScale.ToV2();
                        for (int i = 0; i < points.Length; i++)
                        {
                            // Example: point (2,1), collider lossy scale (10,10), collider at
                            // (5,0) and camera at (0,0) give (20,10)+(5,0) = (25,10).
                            points[i] = Vector2.Scale(points[i], colliderScale) + offset;
                        }

                        // Closest returns -1 when the outline has no points; that case logs an
                        // exception instead of snapping.
                        var closest = Closest(points);
                        if (closest >= 0)
                        {
                            // The neighbours wrap around the closed outline. With 5 points,
                            // closest 0 gives prev 4 and next 1; closest 4 gives prev 3 and next
                            // 0.
                            var maxIndex = points.Length - 1;
                            var prevIndex = closest - 1;
                            if (prevIndex < 0)
                            {
                                prevIndex = maxIndex;
                            }
                            var nextIndex = closest + 1;
                            if (nextIndex > maxIndex)
                            {
                                nextIndex = 0;
                            }
                            var magnet = Magnet(_tf.position.ToV2(), points[closest], points[prevIndex], points[nextIndex]);
                            // Scale was applied to the outline points before snapping, so the
                            // snap point is used as is.
                            _tf.SetXY(magnet);
                        }
                        else
                        {
                            Debug.LogException(new Exception("Tree broken =("));
                        }
                        // Runs whether or not a snap point was found, so the toy always ends up on
                        // the tree and released.
                        CState = ColliderState.OnTree;
                        _pickState = DragState.Released;
                        break;
                    }
                case ColliderState.OnTree:
                    {
                        _pickState = DragState.Released;
                        break;
                    }
                default:
                    {
                        Debug.LogException(new Exception("\"" + CState + "\" state is not implemented in release of draggable tree toy"));
                        break;
                    }
            }
        }

        /// <summary>
        /// A linear scan by Euclidean distance. The strict less-than keeps the earliest index when
        /// distances tie.
        /// </summary>
        private int Closest(Vector2[] points)
        {
            var pos = _tf.position.ToV2();
            float minDist = float.MaxValue;
            int closestIndex = -1;

            for (int i = 0; i < points.Length; i++)
            {
                Vector2 p = points[i];
                var dist = (pos - p).magnitude;
                if (dist < minDist)
                {
                    closestIndex = i;
                    minDist = dist;
                }
            }
            return closestIndex;
        }

        /// <summary>
        /// Probes points 0.01 units from the vertex toward each neighbour. If the toy is nearer the
        /// vertex than both probes, the vertex is returned; otherwise the midpoint toward the
        /// nearer probe's neighbour is returned. Example: pos (0,0), p1 (1,0), p2 (0,1), toy
        /// (5,0.1): distances are about 5.001, 4.991 and 5.001, so the result is the midpoint with
        /// p1, (0.5,0).
        /// </summary>
        private Vector2 Magnet(Vector2 toy, Vector2 pos, Vector2 p1, Vector2 p2)
        {
            var dr = (p1 - pos).normalized * 0.01f;
            var dr2 = (p2 - pos).normalized * 0.01f;

            var distToPos = (toy - pos).magnitude;
            var distToDr = (toy - pos - dr).magnitude;
            var distToDr2 = (toy - pos - dr2).magnitude;

            if (distToPos < distToDr && distToPos < distToDr2)
            {
                return pos;
            }

            return Midpoint(toy, pos, distToDr < distToDr2 ? p1 : p2);
        }

        /// <summary>
        /// Returns the point halfway between pos and pos2; for example (0,0) and (1,0) give
        /// (0.5,0).
        /// </summary>
        private Vector2 Midpoint(Vector2 toy, Vector2 pos, Vector2 pos2)
        {
            Vector2 result = Vector2.zero;
            var flag = false;


            if (!flag)
            {
                return (pos2 - pos) / 2 + pos;
            }

            return result;
        }

        /// <summary>
        /// The transform is cached once, so a pooled toy can be initialized again. The camera is
        /// looked for on the root, then among active children, then among inactive ones. If none is
        /// found, the toy is destroyed and the method returns before the kind or sprite is set.
        /// </summary>
        public void Init(TreeDecorKind kind, Vector2 position, bool pick)
        {
            if (_tf == null)
            {
                _tf = transform;
            }
            _tf.parent = _view.ToyPoolParent;
            _tf.position = position;
            var root = _tf.root;
            _cam = root.GetComponent<Camera>();
            if (_cam == null)
            {
                Debug.LogException(new Exception("TreeDraggableToy.Init: camera is not on the root."));
                _cam = root.GetComponentInChildren<Camera>();
                if (_cam == null)
                {
                    Debug.LogException(new Exception("TreeDraggableToy.Init: no active cameras under the root."));
                    _cam = root.GetComponentInChildren<Camera>(true);
                    if (_cam == null)
                    {
                        Debug.LogException(new Exception("TreeDraggableToy.Init: no cameras above the script! Destroying the toy!"));
                        DestroyImmediate(gameObject);
                        return;
                    }
                }
            }
            _camTf = _cam.transform;

            _kind = kind;
            // Precondition: the kind needs an entry in TreeDecorDataView. Otherwise GetData
            // returns null and this line throws.
            _sprite.SetSprite(_treeDataView.GetData(_kind).IconSprite);
            // The pick collider is sized to the sprite's bounds, with its depth forced to 1.
            _pickCollider.size = _sprite.CurrentSprite.GetBounds().size.SetZ(1.0f);

            // With pick set, the toy starts outside the tree and held, so it follows the mouse
            // immediately. Otherwise it is marked as on the tree and OnRelease takes the OnTree
            // branch: the depth order is updated and the toy is released without snapping.
            if (pick)
            {
                CState = ColliderState.OutsideTheTree;
                OnDown();
            }
            else
            {
                CState = ColliderState.OnTree;
                OnRelease();
            }
        }

        private Vector3 _mousePosition;
        private Vector3 point;
        /// <summary>
        /// Only the Picked state does anything here. The toy is kept at z = -40 while it follows
        /// the mouse, and it is released on the first frame the button is up.
        /// </summary>
        private void Update()
        {
            switch (_pickState)
            {
                case DragState.Picked:
                    {
                        if (Input.GetMouseButton(0))
                        {
                            _mousePosition = Input.mousePosition;
                            point = _cam.ScreenToWorldPoint(_mousePosition);
                            _tf.position = point.SetZ(-40f);
                        }
                        else
                        {
                            OnRelease();
                        }
                        break;
                    }
            }
        }
    }
}
