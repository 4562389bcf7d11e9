/*
 * Loads the terms and conditions for display. The constructor registers the title copy; when that
 * copy is applied, it sets both the plain navigation title and the formatted Title. It then starts
 * a background fetch of the setup bundle, and the terms text from that bundle is assigned to
 * TermsConditions. TermsConditionsViewModel adds nothing, and the dialog variant derives from the
 * same base.
 */
using Zenvimex.API.Authentication;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Core.Authentication;
using System.Runtime.CompilerServices;

namespace Zenvimex.Core
{
    public class BaseTermsConditionsViewModel : PhxViewModel
    {        
        #region ObservableProperties
        #region TermsConditions

        private IFormattedText _termsConditions;

        #endregion       

        #endregion

        private readonly IZenvimexAPIService _apiService;
        private readonly IAppCopySetter _copySetter;

        #region PhxProperties

        /// <summary>
        /// Assigned from the background task in FillUIAsync. The setter raises a change
        /// notification on every assignment.
        /// </summary>
        public IFormattedText TermsConditions
        {
            get { return this._termsConditions; }
            set
            {
                this._termsConditions = value;
                this.RaisePropertyChanged(() => this.TermsConditions);
            }
        }

        private IFormattedText _title;

        public IFormattedText Title
        {
            get { return this._title; }
            set
            {
                this._title = value;
                this.RaisePropertyChanged(() => this.Title);
            }
        }

        #endregion

        public BaseTermsConditionsViewModel(IZenvimexAPIService apiService, IAppCopySetter copySetter)
        {
            _apiService = apiService;
            _copySetter = copySetter;

            #region CopySetting

            //  Title
            _copySetter.RegisterCopy(ZenvimexAppCopy.TC_TITLE);

            // Apply all the copy setting in one go
            _copySetter.ApplyAsync((formattedItems) =>
            {
                //  run through the list 
                foreach (var formattedText in formattedItems)
                {
                    // NavigationTitle takes the plain string, while Title keeps the formatted text
                    // for views that bind to it.
                    if (formattedText.Id == ZenvimexAppCopy.TC_TITLE)
                    {
                        NavigationTitle = formattedText.StringValue;
                        Title = formattedText;
                    }

                }
            });
            #endregion

            FillUIAsync();
        }

        #region Private Members
        /// <summary>
        /// Returns as soon as the background work is queued, and TermsConditions stays null until
        /// the fetch completes.
        /// </summary>
        private async void FillUIAsync()
        {
            PhxTask.RunOnBackground(async () =>
            {
             // The cast yields null if the bundle is not an IZenvimexSetupBundle, which would
             // fault the background task.
             TermsConditions = await (await _apiService.FetchSetupBundleAsync() as IZenvimexSetupBundle).FetchTermsConditionsAsync();
            }); 
        }
        #endregion
    }

    public class TermsConditionsViewModel : BaseTermsConditionsViewModel
    {
        public TermsConditionsViewModel(IZenvimexAPIService apiService, IAppCopySetter copySetter) :
            base(apiService, copySetter)
        {

        }

    }
}
