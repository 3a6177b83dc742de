using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.IO;

using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;

using MiteDex.Models;
using MiteDex.Enums;
using MiteDex.Helper;
using MiteDex.Interfaces.Internal;
using MiteDex.Models.Claims;
using MiteDex.Services;
using MiteDex.ViewModels.UserControls.Claims;
using MiteDex.Views.TabClaims;

namespace MiteDex.ViewModels.TabClaims
{
    /// <summary>
    /// View model for one list page of claim items (injured people, witnesses, passengers, other
    /// vehicles or photos); it pushes the matching detail or image page and keeps the list and the
    /// service in step.
    /// </summary>
    public class ListVM : FormVM
    {
        #region Class Constants

        /// <summary>
        /// These values are matched in StringActionAsync, so bound action strings must equal them
        /// exactly.
        /// </summary>
        public const string OPEN_CAMERA = "Camera";
        public const string OPEN_LIBRARY = "Photo Library";

        #endregion

        #region Private Fields

        // Logger for this class.
        private static readonly ILog _Log = LoggerService.GetLog(nameof(ListVM));

        // Saves the current item from the list.
        private IClaimItem _currentItem;

        // Single content pages for this list.
        private Page _detailPage;
        /// <summary>
        /// Pages and view models are created on first use and then reused for every later item, so
        /// state left on them carries over to the next item.
        /// </summary>
        private Page _imageViewPage;
        private Page _otherdetailPage;

        // Single content page view models for this list.
        private DetailVM _detailVM;
        private ImageViewVM _imageViewVM;
        private DetailVM _otherDetailVM;

        // Id of the current claim document. (Not the current page)
        private Guid _parentId;

        #endregion

        #region Public Properties

        /// <summary>
        /// Bound to the list's context delete action; the parameter is the row's claim item.
        /// </summary>
        public ICommand ContextDeleteAction { get; set; }

        /// <summary>
        /// The current navigation object
        /// </summary>
        public INavigation CurrentNavigation { get; internal set; }

        /// <summary>
        /// Allow deletion on the service
        /// </summary>
        public bool AllowDeleteOnService { get; set; } = true;

        /// <summary>
        /// List of Picture Models
        /// </summary>
        public ObservableCollection<IClaimItem> ItemsSource
        {
            // An unset list returns an empty collection rather than null, so Add and Remove never
            // hit a null list.
            get => Get(new ObservableCollection<IClaimItem>());
            set => Set(value);
        }

        /// <summary>
        /// The page title of the list
        /// </summary>
        public string PageTitle
        {
            get => Get<string>();
            set => Set(value);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ListVM()
        {
            ContextDeleteAction = new Command<IClaimItem>(PerformContextDelete);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Performs actions with the selected object
        /// </summary>
        /// <param name="obj"></param>
        public override void GenericAction(object obj)
        {
            // The detail page and its view model are fetched before the switch even when the
            // object turns out to be a vehicle or a picture, which never use them.
            if (_detailPage == null)
            {
                // Get the detail view
                _detailPage = Tools.PageFactory.GetPage(NavPages.DetailPage);
            }

            // Get the detail view model
            if (_detailVM == null)
            {
                _detailVM = Tools.GetPageVM<DetailVM>(_detailPage);
            }

            // Injuries, witnesses and passengers share one detail page and fall through to the
            // push below; vehicles and pictures open their own page and return early. Any other
            // type still pushes the shared detail page with whatever it last built.
            switch (obj)
            {
                case InjuryVM injObj:
                    // The parent id is stamped on the item before it is built, so the detail view
                    // sees the id of the claim this list belongs to.
                    injObj.ParentId = _parentId;

                    // Prepare current item.
                    _currentItem = injObj;
                    _detailVM.BuildView(injObj);

                    break;

                case WitnessVM witObj:
                    witObj.ParentId = _parentId;

                    // Prepare current item.
                    _currentItem = witObj;
                    _detailVM.BuildView(witObj);
                    break;

                case PassengerVM pasObj:
                    pasObj.ParentId = _parentId;

                    // Prepare current item.
                    _currentItem = pasObj;
                    _detailVM.BuildView(pasObj);
                    break;

                // A vehicle entry gets no parent id here, unlike the other item types.
                case VehicleDriverPassengerVM vdpObj:
                    if (_otherdetailPage == null)
                    {
                        // Get the detail view
                        _otherdetailPage = Tools.PageFactory.GetPage(NavPages.OtherDetailPage);
                    }

                    // Get the detail view model
                    if (_otherDetailVM == null)
                    {
                        _otherDetailVM = Tools.GetPageVM<DetailVM>(_otherdetailPage);
                    }

                    // Prepare current item.
                    _currentItem = vdpObj;
                    _otherDetailVM.BuildView(vdpObj);
                    // The detail view model keeps a back reference so it can call Add or Delete on
                    // this list with the current item.
                    _otherDetailVM.listVM = this;

                    // No extra condition needed, this block is only accessed when the type is correct
                    // Modal, like every detail page: DetailVM closes it with PopModalAsync.
                    Tools.TryPushPage(CurrentPage.Navigation, _otherdetailPage, true);

                    return;
                case Picture picObj:
                    // Call OpenSelectedPicture with this parameter.
                    OpenSelectedPicture(picObj);
                    return;
            }


            // Set before pushing so the detail page can reach this list as soon as it appears.
            _detailVM.listVM = this;
            Tools.TryPushPage(CurrentPage.Navigation, _detailPage, true);
        }

        /// <summary>
        /// Performs action with string as parameter
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public override async Task StringActionAsync(string str)
        {
            switch (str)
            {
                case OPEN_CAMERA:
                    await OpenCamera();
                    break;

                case OPEN_LIBRARY:
                    await OpenLibrary();
                    break;
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Add the current item
        /// </summary>
        internal void Add()
        {
            // Adds whatever item was last prepared; the same instance added twice appears twice in
            // the list.
            ItemsSource.Add(_currentItem);
        }

        /// <summary>
        /// Does all the preparation for this page and its view model
        /// </summary>
        internal void BuildView(ObservableCollection<IClaimItem> collection, string pageTitle, Guid parentId)
        {
            // The list page works on the caller's collection itself, so adds and removes here show
            // up in the claim's own collection.
            ItemsSource = collection;
            PageTitle = pageTitle;
            _parentId = parentId;
        }

        /// <summary>
        /// Delete the current item
        /// </summary>
        internal void Delete()
        {
            // The removal is queued on the main thread and not awaited, so the item may still be
            // in the list when this returns.
            MainThread.InvokeOnMainThreadAsync(() => ItemsSource.Remove(_currentItem));
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Adds a new photo to the list.
        /// </summary>
        /// <param name="selectedPhoto"></param>
        private void AddPhotoToList(MediaFile selectedPhoto)
        {
            // A null file means the user cancelled the camera or picker; nothing is uploaded or
            // added.
            if (selectedPhoto != null)
            {
                using var photoStream = selectedPhoto.GetStream();
                Picture model = new Picture
                {
                    Photo = photoStream.ToByteArray(),
                    FileName = Path.GetFileName(selectedPhoto.Path),
                    ReportNumber = NewClaimVM.claimReportNumber,
                    ParentId = _parentId,
                    Type = PageTitle
                };

                // fallback solution for parent ids
                if (model.ParentId == Guid.Empty)
                {
                    // Photo lists are built with an empty parent id, so the picture's own id is
                    // used as its parent instead.
                    model.ParentId = model.Id;
                }

                // Check photo back on success
                var check = CallService((() => InsuredPortalService.UploadPhoto(model.GetModel(false))),
                         error: Tools.Translate("L_Error_Upload_picture"),
                         parentMethod: nameof(AddPhotoToList),
                         logMsg: "Unable to upload this picture.");

                if (check)
                {
                    // After the upload the displayed image is read from the local file, and the
                    // byte copy is dropped from the list entry so the list does not hold full
                    // image data.
                    model.Image = ImageSource.FromFile(selectedPhoto.Path);

                    // Add clean model, on the main thread, as the camera and library paths may
                    // call this from a background task.
                    MainThread.InvokeOnMainThreadAsync(() => ItemsSource.Add(model.With(c => c.Photo = null)));

                    // When pictures cannot be deleted on the service, their ids are collected on
                    // the claim view model until the claim is submitted.
                    if (!AllowDeleteOnService)
                    {
                        NewClaimVM.addedClaimPhotos.Add(model.GetPitureIdModel());
                    }
                }
            }
        }

        /// <summary>
        /// Deletes a picture on the service.
        /// </summary>
        /// <param name="picture"></param>
        private void DeleteOnServer(Picture picture)
        {
            // The list entry is removed only after the service confirms the delete; on failure it
            // stays visible.
            var check = CallService((() => InsuredPortalService.RemovePhoto(picture.GetModel(true))),
                     error: Tools.Translate("L_Error_Remove_picture"),
                     parentMethod: nameof(DeleteOnServer),
                     logMsg: "Unable to remove this picture.");

            if (check)
            {
                // Called from a background task, so the collection change is sent to the main
                // thread.
                MainThread.InvokeOnMainThreadAsync(() => ItemsSource.Remove(picture));
            }
        }

        /// <summary>
        /// Opens the camera and performs all necessary operations.
        /// </summary>
        private async Task OpenCamera()
        {
            // Check if Camera is available (Hardwarewise)
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                Tools.DisplayAlert(Tools.Translate("L_Error_Camera_unavailable"), 
                                   "L_Attention", "L_OK");
                return;
            }

            // Permission prompts and the camera can throw; any failure is logged and shown as an
            // alert instead of crashing the page.
            try
            {
                var status = await Tools.CheckAndRequestPermissionAsync(new Permissions.Camera());

                if (status != PermissionStatus.Granted)
                {
                    Tools.DisplayAlert(Tools.Translate("L_Error_Open_camera"), 
                                       "L_Attention", "L_OK");
                    return;
                }

                // Always true here, because the denied case has already returned.
                if (status == PermissionStatus.Granted)
                {
                    // ConfigureAwait(false) means AddPhotoToList may continue off the UI thread;
                    // it sends its add to ItemsSource to the main thread.
                    var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions() { SaveMetaData = true })
                                                       .ConfigureAwait(false);

                    AddPhotoToList(file);
                }
            }
            catch (Exception e)
            {
                Tools.DisplayAlertError(Tools.Translate("L_Error_Something_wrong_while_opening_camera"),
                                      ex: e,
                                      log: _Log,
                                      caller: nameof(OpenCamera));
            }
        }

        /// <summary>
        /// Opens the library and performs all necessary operations.
        /// </summary>
        private async Task OpenLibrary()
        {
            // Check Hardware
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                Tools.DisplayAlert(Tools.Translate("L_Pick_photo_not_supported"), 
                                   "L_Attention", "L_OK");
                return;
            }

            try
            {
                // Uses the photo-library permission, unlike the camera path.
                var status = await Tools.CheckAndRequestPermissionAsync(new Permissions.Photos());
                
                if (status != PermissionStatus.Granted)
                {
                    Tools.DisplayAlert(Tools.Translate("L_Error_Open_Photo_Lib"), 
                                       "L_Attention", "L_OK");
                    return;
                }

                if (status == PermissionStatus.Granted)
                {
                    var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions() { SaveMetaData = true })
                                                       .ConfigureAwait(false);

                    AddPhotoToList(file);
                }
            }
            catch (Exception e)
            {
                Tools.DisplayAlertError(Tools.Translate("L_Something_wrong_while_opening_photo_lib"),
                                      ex: e,
                                      log: _Log,
                                      caller: nameof(OpenLibrary));
            }
        }

        /// <summary>
        /// Opens the "ImageViewPage"
        /// </summary>
        /// <param name="picture"></param>
        private void OpenSelectedPicture(Picture picture)
        {
            if (_imageViewPage == null)
            {
                _imageViewPage = Tools.PageFactory.GetPage(NavPages.ImageViewPage);
            }

            // Get the image view model
            if (_imageViewVM == null)
            {
                // Image view model is taken straight from the page, so the image page must be an
                // ImageViewPage.
                _imageViewVM = ((ImageViewPage)_imageViewPage).VM;
            }
            
            _currentItem = picture;
            _imageViewVM.Picture = picture;
            _imageViewVM.ListVM = this;
            // The image page gets the same delete mode as this list, so deleting from there
            // follows the same service rule.
            _imageViewVM.AllowDeleteOnService = AllowDeleteOnService;

            // Uses CurrentNavigation rather than CurrentPage.Navigation like the other pushes, so
            // CurrentNavigation must be set before a picture is opened.
            Tools.TryPushPage(CurrentNavigation, _imageViewPage, false);
        }

        /// <summary>
        /// Context Action entry point
        /// </summary>
        /// <param name="obj"></param>
        private void PerformContextDelete(IClaimItem obj)
        {
            // Every delete is appended to the shared event record before any other check.
            Tools.EventRec += $"\nDelete Action|ClaimItem: {obj}";

            // Pictures are deleted on the service in the background and leave the list only after
            // it succeeds; every other item, or any item when service deletion is off, is removed
            // locally at once.
            if (obj is Picture model && AllowDeleteOnService)
            {
                Task.Run(() =>
                {
                    DeleteOnServer(model);
                });
            }
            else
            {
                ItemsSource.Remove(obj);
            }
        }

        #endregion
    }
}
