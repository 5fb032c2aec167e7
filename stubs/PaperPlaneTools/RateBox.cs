// Stand-in for the RateBox asset-store plug-in (an app-store rating prompt): "showing" the prompt logs it,
// once, after the custom counter reaches its threshold. Nothing reaches a store.
using UnityEngine;

namespace PaperPlaneTools
{
    public class RateBox
    {
        public static RateBox Instance { get; } = new RateBox();

        public int CustomCounter { get; private set; }
        public int CustomCounterThreshold = 5;
        public bool Shown { get; private set; }

        public void IncrementCustomCounter(int n) { CustomCounter += n; }

        public void Show(string title, string message, string rateButton, string postponeButton, string rejectButton)
        {
            if (Shown || CustomCounter < CustomCounterThreshold) return;
            Shown = true;
            Debug.Log(title + ": " + message + " [" + rateButton + "] [" + postponeButton + "] [" + rejectButton + "]");
        }
    }
}
