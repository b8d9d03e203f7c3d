/*
 * Shows, hides and removes one screen object. When InHierarchy is true the given object is already
 * in the scene and is toggled in place. When it is false the object serves as a template: each
 * show makes a new copy and each clear destroys it. Active is set to true by show and to false by
 * clear. RemoveScreen clears first, then destroys the in-scene object.
 */
using UnityEngine;
using PELLAVEL.Extension;

namespace PELLAVEL.Extension.Controls
{
    public class ScreenNavigatorItem : IScreenNavigatorItem
    {
        /// <summary>
        /// Defaults to true, so the one-argument constructor gives an item that is toggled in
        /// place.
        /// </summary>
        private bool inHierarchy = true;

        public ScreenNavigatorItem(GameObject go)
        {
            this.Active = true;
            this.ScreenElement = go;
        }

        public ScreenNavigatorItem(GameObject go, bool inHierarchy) : this(go)
        {
            this.InHierarchy = inHierarchy;
        }

        public bool Active { get; set; }

        public GameObject ScreenElement
        {
            get;
            protected set;
        }

        /// <summary>
        /// Set only for items outside the hierarchy; it is null before the first show and after
        /// each clear.
        /// </summary>
        public GameObject ScreenElementInstance
        {
            get;
            private set;
        }

        public bool InHierarchy
        {
            get
            {
                return inHierarchy;
            }
            protected set
            {
                this.inHierarchy = value;
            }
        }

        public virtual void ShowScreen()
        {
            Active = true;
            // Each show outside the hierarchy makes a new copy in place of the one shown before;
            // ClearScreen destroys it.
            if (!this.InHierarchy)
            {
                if (this.ScreenElementInstance != null)
                {
                    GameObject.Destroy(ScreenElementInstance.gameObject);
                }
                ScreenElementInstance = GameObject.Instantiate(ScreenElement.gameObject);
                ScreenElementInstance.SetActive(true);
            }
            else
            {
                ScreenElement.SetActive(true);
            }
        }
        public virtual void ClearScreen()
        {
            this.Active = false;
            if (this.ScreenElementInstance != null)
            {
                GameObject.Destroy(ScreenElementInstance.gameObject);
                this.ScreenElementInstance = null;
            }
            // A template outside the hierarchy is left as it is; only the in-scene object is
            // hidden.
            if (this.ScreenElement != null && this.InHierarchy)
            {
                ScreenElement.SetActive(false);
            }
        }

        public virtual void RemoveScreen()
        {
            ClearScreen();
            // The template is never destroyed; only the scene object of an in-hierarchy item is,
            // after ClearScreen has already hidden it.
            if (this.ScreenElement != null && this.InHierarchy)
            {
                GameObject.Destroy(ScreenElement.gameObject);
            }
        }

    }
}
