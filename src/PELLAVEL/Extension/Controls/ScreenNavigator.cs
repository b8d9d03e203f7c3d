/*
 * Keeps screens under keys of type T and shows one at a time. ShowScreen activates the chosen
 * screen, clears every other screen whose Active flag is set, records currentKey and raises
 * ChangeScreenHandler. ClearScreen hides the current screen and raises the event with default(T).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PELLAVEL.Extension.Controls
{
    public class ScreenNavigator<T>
    {
        protected Dictionary<T, IScreenNavigatorItem> screens;
        protected T currentKey;

        /// <summary>
        /// Starts with an empty delegate, so raising it needs no null check when nothing is
        /// subscribed.
        /// </summary>
        public event Action<T> ChangeScreenHandler = delegate { };

        public ScreenNavigator()
        {
            this.screens = new Dictionary<T, IScreenNavigatorItem>();
        }

        public T CurrentKey { get { return currentKey; } }
        /// <summary>
        /// Throws KeyNotFoundException when currentKey is not registered, for example after
        /// RemoveScreen of the current key, which does not reset currentKey.
        /// </summary>
        public IScreenNavigatorItem CurrentScreen { get { return screens[currentKey]; } }

        public void AddScreen(T key, IScreenNavigatorItem item)
        {
            // The element is switched on before registration and switched off again only when the
            // item reports InHierarchy; Add throws on a duplicate key.
            item.ScreenElement.SetActive(true);
            this.screens.Add(key, item);
            if (item.InHierarchy) item.ScreenElement.SetActive(false);
            item.Active = false;
        }

        public void RemoveScreen(T key)
        {
            // The item's own RemoveScreen runs before it leaves the dictionary; a missing key
            // throws.
            this.screens[key].RemoveScreen();
            this.screens.Remove(key);
        }

        public void RemoveAllScreens()
        {
            foreach (var item in this.screens)
            {
                item.Value.RemoveScreen();
            }
            this.screens.Clear();
        }

        public bool HasScreen(T key)
        {
            return this.screens.ContainsKey(key);
        }

        public IScreenNavigatorItem ShowScreen(T key)
        {
            IScreenNavigatorItem needShowScreen = null;
            // An unknown key returns null and leaves the current screen and the event untouched.
            if (screens.ContainsKey(key))
            {
                foreach (var item in this.screens)
                {
                    if (item.Key.Equals(key))
                    {
                        needShowScreen = item.Value;
                        currentKey = key;
                        item.Value.ShowScreen();
                        ChangeScreenHandler(key);
                    }
                    else
                    {
                        if (item.Value.Active == true)
                        {
                            // Only screens flagged Active are cleared; depending on dictionary
                            // order, this can happen before or after the new screen is shown.
                            item.Value.ClearScreen();
                        }
                    }
                }
            }
            return needShowScreen;
        }

        public GameObject GetScreen(T key)
        {
            IScreenNavigatorItem screen;
            if (HasScreen(key) && screens.TryGetValue(key, out screen))
            {
                // A screen in the hierarchy is the scene object itself; only copies set the instance.
                return screen.InHierarchy ? screen.ScreenElement : screen.ScreenElementInstance;
            }

            return null;
        }

        public void ClearScreen()
        {
            if (screens.ContainsKey(currentKey))
            {
                screens[currentKey].ClearScreen();
            }
            currentKey = default(T);
            ChangeScreenHandler(currentKey);
        }
    }
}
