// Stand-in for the SLMitsuControls flip book: it keeps the open sheet and draws nothing. Sheet 0 shows page 0 on the
// right; sheet s shows page 2s-1 on the left and page 2s on the right.
using System.Windows.Controls;

namespace SLMitsuControls
{
    public interface IDataProvider
    {
        object GetItem(int index);
        int GetCount();
    }

    public class UCBook : UserControl
    {
        IDataProvider dataProvider;

        public int CurrentSheetIndex { get; private set; }

        public void SetData(IDataProvider dataProvider)
        {
            this.dataProvider = dataProvider;
            CurrentSheetIndex = 0;
        }

        public void AnimateToNextPage(int duration)
        {
            if (CurrentSheetIndex < dataProvider.GetCount() / 2) CurrentSheetIndex++;
        }

        public void AnimateToPreviousPage(int duration)
        {
            if (CurrentSheetIndex > 0) CurrentSheetIndex--;
        }
    }
}
