namespace Framework.FormEditor{
    /// <summary>
    /// State of an element that is not selected: it paints nothing extra and never claims the
    /// mouse.
    /// </summary>
    public class UnMarked : MarkState{
        public void Paint(DrawingBoard g) {
            // no selected indicators then ok ;-)
        }

        public bool DetermineUserListener(User user) {
            return false;
        }

    }
}
