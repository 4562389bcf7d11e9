/*
 * Loads a home page bundle through the API service and exposes its carousels. It is marked
 * obsolete. A load runs at construction and whenever the authentication state changes. If the view
 * is hidden when auth changes, a pending flag defers the reload until the view becomes visible.
 * The bundle is held as a child view model, so replacing it detaches and finalizes the previous
 * one. Finalize clears the auth listener, finalizes each carousel and then drops the bundle.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Platform;
using Phoenix.Core;
using Zenvimex.Core;
using Zenvimex.API.Authentication;

namespace Zenvimex.Go.Core
{
    [Obsolete("Use HomeCatalogViewModel instead")]
	public class HomeViewModel
		: PhxViewModel
	{
		#region BundleData (PageBundle) Property

		private PageBundle _bundleData;

		public PageBundle BundleData
		{
			get
			{
				return this._bundleData;
			}

			set
			{
				// The old bundle is detached before the new one is stored; its finalization is
				// started without the setter waiting for it.
				if (this._bundleData != null)
				{
					this.RemoveChildViewModel(this._bundleData);
					this._bundleData.Finalize();
				}

				this._bundleData = value;

				if (this._bundleData != null)
				{
					this.AddChildViewModel(this._bundleData);
				}

				this.RaisePropertyChanged(() => BundleData);
				// Carousels is raised too, because its getter reads the bundle.
				this.RaisePropertyChanged(() => Carousels);
			}
		}

		#endregion

		#region Carousels (ICollection<CarouselViewModel>) Property

		private ICollection<CarouselViewModel> _carousels = new List<CarouselViewModel>();

		public ICollection<CarouselViewModel> Carousels
		{
			get
			{
				// With no bundle, an empty list is returned that nothing here fills.
				if (this._bundleData != null)
				{
					return this._bundleData.Items;
				}

				return this._carousels;
			}
		}

		#endregion

		private readonly IZenvimexAPIService _zenvimexAPIService;
		private readonly IZenvimexAuthenticationSession _authSession;
		private readonly IMvxMessenger _messenger;

		/// <summary>
		/// Kept as a field so Finalize can clear it and stop auth callbacks.
		/// </summary>
		private readonly MvxPropertyChangedListener _authPropertyChangedListener;

		public HomeViewModel(IZenvimexAPIService api, IZenvimexAuthenticationSession authSession, IMvxMessenger messenger)
		{
			this._zenvimexAPIService = api;
			this._authSession = authSession;
			this._messenger = messenger;

			this._authPropertyChangedListener = new MvxPropertyChangedListener(this._authSession);
			this._authPropertyChangedListener.Listen<Boolean>(() => this._authSession.IsAuthenticated, () => this.HandleAuthChanged());

			this._bundleRefreshPending = true;

			this.UpdateBundle();
		}

		private bool _bundleRefreshPending;

		protected override void ViewVisibilityChanged(Boolean becameVisible)
		{
			base.ViewVisibilityChanged(becameVisible);

			if (becameVisible)
			{
				if (this._bundleRefreshPending)
				{
					this.UpdateBundle();
				}
			}
		}

		private void HandleAuthChanged()
		{
			this._bundleRefreshPending = true;

			if (this.ViewVisible)
			{
				this.UpdateBundle();
			}
		}

		private void UpdateBundle()
		{
			PhxTask.RunOnBackground(this.RefreshBundle);
		}

		private async void RefreshBundle()
		{
			// Cleared at the start rather than the end, so an auth change during the fetch sets it
			// again and causes another load.
			this._bundleRefreshPending = false;

			this.LoadingState = LoadingState.Loading;

			var newBundle = await this._zenvimexAPIService.FetchHomeBundleAsync(FinalizeCancellationSource.Token);

			// If finalization began during the fetch, the new bundle is never attached and is
			// finalized here so it has no owner left holding it.
			if (!this.FinalizeCancellationSource.IsCancellationRequested)
			{
				this.BundleData = newBundle;
			}
			else
			{
				if (newBundle != null)
				{
					await newBundle.Finalize();
				}
			}
			
			this.LoadingState = LoadingState.Loaded;
		}

		public override async Task Finalize()
		{
			if (this._authPropertyChangedListener != null)
			{
				this._authPropertyChangedListener.Clear();
			}

			foreach (var viewModel in this.Carousels)
			{
				await viewModel.Finalize();
			}

			// Setting null also detaches and finalizes the current bundle through the setter.
			this.BundleData = null;

			await base.Finalize();
		}
	}

}
