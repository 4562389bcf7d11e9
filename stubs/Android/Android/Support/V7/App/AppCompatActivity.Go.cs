// Stand-in for the support library (Android.Support.V7.App.AppCompatActivity): the activity's
// support action bar, and its options menu made when it first resumes.
namespace Android.Support.V7.App
{
    public partial class AppCompatActivity
    {
        ActionBar _supportActionBar;
        bool _optionsMenuCreated;

        public ActionBar SupportActionBar => _supportActionBar ?? (_supportActionBar = new ActionBar(this));

        protected override void OnPostResume()
        {
            base.OnPostResume();
            if (!_optionsMenuCreated)
            {
                _optionsMenuCreated = true;
                CreateOptionsMenu();
            }
        }
    }
}
