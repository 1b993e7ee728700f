namespace Facebook.Unity
{
   /// <summary>
   /// A delegate to be called when the Unity window has been hidden.
   /// </summary>
    public delegate void HideUnityDelegate(bool isUnityShown);
}
