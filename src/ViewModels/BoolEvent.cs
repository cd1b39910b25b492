/*
 * Event data carrying one settable flag; MainViewModel copies State into IsApplicationIdle when
 * Updating fires.
 */
using System;

namespace Torritix.FlashUtility.GUI.ViewModels
{
    public class BoolEvent : EventArgs
    {
        private bool state;

        public BoolEvent(bool val)
        {
            state = val;
        }

        public bool State
        {
            get { return state; }
            set { state = value; }
        }
    }
}
