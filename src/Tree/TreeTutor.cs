/*
 * Shows a tutorial overlay for one TutorType. On start it takes the localized text and arrow
 * visibility from a static table, waits until the data controller is injected, and enables itself
 * if the tutor has not been passed for the current scene. Enable fades the mask in and activates
 * the tutor. Disable fades the mask out, hides it one second later, deactivates the tutor and
 * records it as passed. Because of ExecuteInEditMode, Update also runs in the editor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Tree
{
    [ExecuteInEditMode]
    public class TreeTutor : MonoBehaviour
    {
        [Inject]
        private readonly TreeData.ITree17DataController _dataController;
        [Inject]
        private readonly IScenesController _scenesController;

        [SerializeField]
        private TutorType _type;

        /// <summary>
        /// Pairs the localized text element with whether the arrow is shown.
        /// </summary>
        private struct TutorSetting
        {
            public LangElement Loc;
            public bool ArrowState;

            public TutorSetting(LangElement loc, bool arrow)
            {
                Loc = loc;
                ArrowState = arrow;
            }
        }

        /// <summary>
        /// Every TutorType used in the scene needs an entry here, or InitializeCoroutine throws
        /// KeyNotFoundException.
        /// </summary>
        private static Dictionary<TutorType, TutorSetting> _locs =
            new Dictionary<TutorType, TutorSetting>()
            {
                { TutorType.Map, new TutorSetting(LangElement.Tree_Tutor_MapEnter, true) },
                { TutorType.Scene, new TutorSetting(LangElement.Tree_Tutor_SceneEnter, false) },
                { TutorType.Shop, new TutorSetting(LangElement.Tree_Tutor_Shop, false) },
                { TutorType.Store, new TutorSetting(LangElement.Tree_Tutor_Store, false) },
                { TutorType.Quests, new TutorSetting(LangElement.Tree_Tutor_Quests, false) },
            };

        public TutorType Type
        {
            get { return _type; }
            private set
            {
                _type = value;
            }
        }

        [SerializeField]
        private GameObject _tutor;
        [SerializeField]
        private Renderer _maskRenderer;
        [SerializeField]
        private GUILocalizedText _loc;
        [SerializeField]
        private GameObject _arrow;
        [SerializeField]
        private Transform _arrowTF;
        [SerializeField]
        private Transform _buttonTF;

        public void Enable()
        {
            State(true);
        }

        public void Disable()
        {
            State(false);
        }

        /// <summary>
        /// Only the disabling path records the tutor as passed for the current scene; enabling
        /// never does.
        /// </summary>
        private void State(bool state)
        {
            if (state)
            {
                FadeController.FadeIn(_maskRenderer, 0.1f);
            }
            else
            {
                FadeController.FadeOut(_maskRenderer, 1f);
                // Hides the mask renderer one second later, after the one-second fade.
                StartCoroutine(FadeOut());
            }

            _tutor.SetActive(state);

            if (state == false)
            {
                _dataController.PassTutor(Type, _scenesController.CurrentScene);
            }
        }

        IEnumerator FadeOut()
        {
            yield return new WaitForSeconds(1f);
            _maskRenderer.enabled = false;
        }

        private void Start()
        {
            StartCoroutine(InitializeCoroutine());
        }

        /// <summary>
        /// Both table lookups need an entry for Type. A missing arrow is reported only when the
        /// setting asks for one.
        /// </summary>
        IEnumerator InitializeCoroutine()
        {
            if (_loc != null)
            {
                _loc.Element = _locs[this.Type].Loc;
            }
            else
            {
                Debug.LogException(new Exception("GUILocText must present on \"" + this.Type + "\" tree tutor"));
            }

            var state = _locs[this.Type].ArrowState;
            if (_arrow != null)
            {
                _arrow.SetActive(state);
            }
            else if (state)
            {
                Debug.LogException(new Exception("Arrow must present on \"" + this.Type + "\" tree tutor"));
            }

            // Polls once per frame until injection has filled in the data controller; nothing
            // after this runs before then.
            while (_dataController == null)
            {
                yield return new WaitForEndOfFrame();
            }

            if (_dataController.IsTutorPassed(this.Type, _scenesController.CurrentScene) == false)
            {
                Enable();
            }
        }

        /// <summary>
        /// Keeps the arrow 10 world units to the right of its button, and runs in the editor too.
        /// </summary>
        void Update()
        {
            if(_arrowTF != null && _buttonTF != null)
            {
                _arrowTF.position = _buttonTF.position + new Vector3(10, 0, 0);
            }
        }

    }
}
