// Replacement of the maker's framework: the base of every page. A page is a scene object that is
// inactive until shown. The navigation controller calls OnNavigatedTo when it shows the page
// (the page then raises OnPageLoaded a frame later, once its content is ready),
// OnNavigatedToCompleted when the transition has ended, and OnNavigatedFrom and
// OnNavigatedFromCompleted when it leaves the page. PopUps lists the popups open on the page.
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Popup;
using UnityEngine;
using UnityEngine.StandIn;

namespace Assets.FenvilorLib.Unity3D.NGUI.Pages
{
    public class PageBase : MonoBehaviour
    {
        private readonly List<PopUpBase> _popUps = new List<PopUpBase>();

        public event EventHandler OnPageLoaded;

        public List<PopUpBase> PopUps
        {
            get { return _popUps; }
        }

        public virtual void OnNavigatedTo(object arg)
        {
            Engine.Print("page: " + name);
            StartCoroutine(RaisePageLoaded());
        }

        public virtual void OnNavigatedToCompleted()
        {
        }

        public virtual void OnNavigatedFrom()
        {
        }

        public virtual void OnNavigatedFromCompleted()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }

        private IEnumerator RaisePageLoaded()
        {
            yield return null;
            if (OnPageLoaded != null)
            {
                OnPageLoaded(this, EventArgs.Empty);
            }
        }
    }
}
