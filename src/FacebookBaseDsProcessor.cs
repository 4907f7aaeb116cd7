using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Authentication;
using System.Threading;
using AutoMapper;
using Zalvetor.Logger;
using CloudAnalyzer.Common.Mapper;
using CloudAnalyzer.Models;
using EvraTro.DataSource.FacebookAuth;
using EvraTro.DataSource.FacebookDS.DataObjects;
using EvraTro.DataSource.FacebookDS.Helpers;
using EvraTro.DataSource.FacebookDS.Properties;
using EvraTro.DataSource.SdkCommon.Helpers;
using EvraTro.SDK.DTO;
using EvraTro.SDK.Enums;
using EvraTro.SDK.Interfaces;

namespace EvraTro.DataSource.FacebookDS
{
    /// <summary>
    /// Shared extraction flow: Start prepares state and calls StartInternal, and derived processors
    /// add friends, files and elements through the helpers here.
    /// </summary>
    public abstract class FacebookBaseDsProcessor : ISdkDsProcessor
    {
        protected ILogger _logger;
        protected ISdkServerProcessor _serverProcessor;
        protected CancellationToken _token;
        protected CancellationTokenSource _cts;
        protected ConcurrentDictionary<string, IElement> _entitiesDownloaded;
        protected string _dataSourceId;
        protected Filter _filter;
        internal FacebookWebExtractionUtil _FacebookWebExtractionUtil;
        internal FacebookDtoConverter _FacebookDtoConverter;

        protected IEnumerable<FacebookFriend> _userFriends;

        protected IMapper _mapper;
        protected readonly List<string> _addedElements = new List<string>();
        protected readonly object _syncToken = new object();

        protected abstract string Name { get; }

        protected FacebookBaseDsProcessor()
        {
        }

        protected abstract void StartInternal();

        protected abstract void AddCaElement(ICloudAnalyzerModel caModel, CategoryType type);


        /// <summary>
        /// Gets the extraction status.
        /// </summary>
        /// <value>
        /// The extraction status.
        /// </value>
        public ExtractionStatusType ExtractionStatus
        {
            // Returns the default status until Start has created the extraction utility; the
            // setter needs that utility to exist.
            get => this._FacebookWebExtractionUtil?.ExtractionStatus ?? default(ExtractionStatusType);

            private set => this._FacebookWebExtractionUtil.ExtractionStatus = value;
        }

        protected internal virtual string AccountName { get; private set; }
        protected virtual string UserId { get; set; }
        protected virtual bool IsMessenger => false;

        /// <summary>
        /// Whether or not API calls should use web API cookie based authentication
        /// </summary>
        protected bool RunCookiesApi { get; private set; }


        protected virtual Action<FacebookThread> FacebookThreadAction()
        {
            return null;
        }

        /// <summary>
        /// Starts the extraction.
        /// </summary>
        /// <param name="authenticator">The authenticator.</param>
        /// <param name="serverProcessor">The server processor.</param>
        /// <param name="logger">The logger.</param>
        /// <param name="dataSourceId">The data source identifier.</param>
        /// <param name="filter">The filter.</param>
        /// <param name="authResult">The authentication result.</param>
        /// <param name="personId">The person identifier.</param>
        /// <exception cref="AuthenticationException">Don't have valid authenitcation</exception>
        public virtual void Start(ISdkAuthenticatorProcessor authenticator, ISdkServerProcessor serverProcessor, ILogger logger, string dataSourceId, Filter filter, AuthResultDto authResult, string personId)
        {
            // Explicitly set this flag to force this instance into using cookies rather than oauth (webview login cookies are needed to access supplemental messenger/... endpoints
            var facebookAuth = authenticator as FacebookAuthenticator;
            // Set before the user check so that this flag is already in place before any helper is
            // built.
            if (facebookAuth != null
                && facebookAuth.AuthenticationType == AuthenticationType.CookiesAuthentication)
            {
                this.RunCookiesApi = true;
            }

            if (authenticator.User == null)
            {
                throw new AuthenticationException();
            }

            // Start requires a signed-in user; without one it throws before any state is created.
            this.UserId = authenticator.User.Id;
            this.AccountName = authenticator.User.Name;
            this._logger = logger;
            this._serverProcessor = serverProcessor;
            this._cts = new CancellationTokenSource();
            this._token = this._cts.Token;
            this._dataSourceId = dataSourceId;
            this._entitiesDownloaded = new ConcurrentDictionary<string, IElement>();
            // The extraction utility gets the same cancellation source, download map and added-id
            // list, so cancellation and de-duplication are shared with it.
            this._FacebookWebExtractionUtil = new FacebookWebExtractionUtil(this._logger, serverProcessor, this._cts, this._token, authenticator, this._entitiesDownloaded, this._addedElements, this.FacebookThreadAction(), this._dataSourceId, this.IsMessenger);
            this._FacebookDtoConverter = new FacebookDtoConverter();
            // Must follow creation of the extraction utility, whose signed-in user id is
            // registered here.
            this._FacebookDtoConverter.AddExtractedMemberId(this._FacebookWebExtractionUtil.User.Id);
            this._mapper = CaModelMapperFactory.NewMapper()
                                         .AddProfile<FacebookMapperProfile>()
                                         .Build();
            // The filter is set before StartInternal because InFilterTimeSpan reads it during
            // extraction.
            this._filter = filter;
            this.StartInternal();

            // We finished
            this._logger.WriteInfo("Extraction Finished invoked");
            // Reached whenever StartInternal returns normally, including after a cancellation.
            this._serverProcessor.OnFinishExtraction();
        }


        protected void LoadUserFriends()
        {
            try
            {
                if (this.IsCanceled())
                {
                    return;
                }

                this._logger.WriteInfo("Start LoadUserFriends");


                this._userFriends = this._FacebookWebExtractionUtil.GetUserFriends(this.UserId);


                // Friends are added to the total count before HandleFriends reports each one as
                // done.
                this.AddCountToProgress(this._userFriends.Count(), true);

                this._logger.WriteInfo("End LoadUserFriends");
            }
            catch (Exception ex)
            {
                // A failure here is reported as a warning so the rest of the extraction continues.
                this._serverProcessor.OnError(new SdkException(
                    ErrorType.ExtractionFailed,
                    SeverityType.Warning,
                    Resources.Error_FailedToLoadUserFriends,
                    ex));
            }
        }

        protected void HandleFriends()
        {
            try
            {
                this._logger.WriteInfo("Start HandleFriends");

                // Does nothing when friends were never loaded, for example after a failed or
                // cancelled LoadUserFriends.
                if (this.IsCanceled() || this._userFriends == null)
                {
                    return;
                }

                foreach (var friend in this._userFriends)
                {
                    this.HandleFriend(friend);
                    // Checked after every friend so a Stop takes effect between friends.
                    if (this.IsCanceled())
                    {
                        return;
                    }
                }

                this._logger.WriteInfo("End HandleFriends");
            }
            catch (Exception)
            {
            }
        }

        protected void HandleFriend(FacebookFriend facebookFriend)
        {
            try
            {
                if (!string.IsNullOrEmpty(facebookFriend.ImageUrl))
                {
                    // The profile image is downloaded first so the mapped contact carries the
                    // resulting file.
                    facebookFriend.ImageFile = this.HandleFile(facebookFriend.ImageUrl, FileTypes.Image, facebookFriend.ImageExt);
                }


                var contact = _mapper.Map<CaContact>(facebookFriend);

                this.AddCaElement(contact, CategoryType.Contact);
            }
            catch (Exception ex)
            {
                this._serverProcessor.OnError(new SdkException(
                    ErrorType.ExtractionFailed,
                    SeverityType.Warning,
                    string.Format(Resources.Error_FailedToProcessFriend_F0, facebookFriend.Id), ex));
            }
        }

        protected void UpdateParticipantIsOwner(TranslatedMember participant)
        {
            participant.IsOwner = this._FacebookWebExtractionUtil.User.Id == participant.Id;
        }


        // Use this function to check whether a specific DateTimeOffset value is in the selected timespan
        protected bool InFilterTimeSpan(DateTimeOffset? date)
        {
            // A missing date counts as inside the range; both bounds are inclusive.
            if (date == null ||
                (date <= this._filter.ToDateTime && 
                date >= this._filter.FromDateTime))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Stream
        /// </summary>
        /// <param name="uri">uri to download file from</param>
        /// <param name="type">FileType (image, video, or other)</param>
        /// <param name="ext">File extension</param>
        /// <returns></returns>
        protected AddFileResult HandleFile(string uri, FileTypes type, string ext = null)
        {
            try
            {
                using (var fileStream = this._FacebookWebExtractionUtil.GetFile(uri, 3))
                {
                    // The query string is cut off before taking the extension, for example
                    // "a/b.jpg?x=1" gives ".jpg".
                    ext = ext ?? Path.GetExtension(uri.Contains("?") ? uri.Substring(0, uri.IndexOf('?')) : uri);
                    // Handles an explicitly passed extension that still contains a query string.
                    if (ext != null && ext.Contains("?"))
                    {
                        ext = ext.Substring(0, ext.IndexOf('?'));
                    }

                    var fileName = this.GetFileNameFromUri(uri);
                    // Returns null when no stream is returned; FileTypes.None means the type is
                    // derived from the extension.
                    return fileStream == null ? null : this._serverProcessor.OnAddFiles(uri, ext, type != FileTypes.None ? type :
                        ExtensionHelper.GetFileTypes(ext), fileStream, fileName, null);
                }
            }
            catch (Exception ex)
            {
                this._logger.WriteError("Exception in HandleFile: {0}", ex);
                return null;
            }
        }

        private string GetFileNameFromUri(string uri)
        {
            try
            {
                return new Uri(uri).Segments.LastOrDefault() ?? uri;
            }
            catch (Exception ex)
            {
                this._logger.WriteError("Exception in GetFileNameFromUri: {0}", ex);
                return uri;
            }
        }

        /// <summary>
        /// Downloads the attachment's file and updates the attachment with the results.
        /// </summary>
        /// <param name="attachment">Please make sure attachment.Url tells which file to download</param>
        /// <param name="type">Determines the category of the attachment (image, video, etc..)</param>
        protected void HandleFile(FbAttachment attachment, FileTypes type)
        {
            try
            {
                // When only an id is known, the download URL is looked up from it first.
                if (string.IsNullOrEmpty(attachment.Url)
                    && !string.IsNullOrEmpty(attachment.Id))
                {
                    this._logger.WriteDebug("Getting missing file url, id: {0}", attachment.Id);
                    attachment.Url = this._FacebookWebExtractionUtil.GetFileFromId(attachment.Id)?.Url;
                }

                // Without a URL the attachment is left unchanged and nothing is downloaded.
                if (string.IsNullOrEmpty(attachment.Url))
                {
                    return;
                }

                var ext = string.IsNullOrEmpty(attachment.Ext)
                            ? Path.GetExtension(attachment.Url.Contains("?") ? attachment.Url.Split('?')[0] : attachment.Url).GetExt()
                            : attachment.Ext;

                type = type == FileTypes.None ? ExtensionHelper.GetFileTypes(ext) : type;

                // The resolved extension and type are stored on the attachment whether or not the
                // download succeeds.
                attachment.Ext = ext;
                attachment.FileType = type;

                var handledFile = this.HandleFile(attachment.Url, type, ext);
                this._logger.WriteDebug("HandleFile got AddFileResult: {0}", handledFile);

                attachment.AddFileResult = handledFile;
                if (string.IsNullOrEmpty(attachment.FileName))
                {
                    attachment.FileName = handledFile != null ? Path.GetFileNameWithoutExtension(handledFile.FileName) : string.Empty;
                }
                else
                {
                    handledFile.FileName = attachment.FileName;
                }
            }
            catch (Exception ex)
            {
                this._logger.WriteError("Exception in HandleFile id {0}; ex:{1}", attachment.Id, ex);
            }
        }

        protected void AddElements(IEnumerable<IElement> elements)
        {
            foreach (var el in elements)
            {
                this.AddElement(el);
            }
        }

        protected void AddElement(IElement element, bool updateProgress = true)
        {
            if (this.IsCanceled())
            {
                return;
            }

            // De-duplication keys on id plus type name, so elements of different types that share
            // an id are all accepted; elements with no id are dropped.
            if (string.IsNullOrEmpty(element.Id) || this.IdExists(element.Id + element.GetType().ToString()))
            {
                return;
            }


            // This map is keyed by id alone, so TryAdd keeps whichever element with that id came
            // first.
            this._entitiesDownloaded.TryAdd(element.Id, element);


            element.AccountName = this.AccountName;
            this._serverProcessor.OnAddEntities(new[] { element }, true);
            // Source elements are sent to the server but are never counted as progress.
            if (!(element is SourceDto) && updateProgress)
            {
                this.UpdateProgress(this.ExtractionStatus, false, 1);
            }
        }

        protected bool IsCanceled()
        {
            // Both are checked because the token and its source can be handed to other code
            // separately.
            return this._cts.IsCancellationRequested || this._token.IsCancellationRequested;
        }

        /// <summary>
        /// Throws OperationCanceledException when cancellation has been requested, so callers stop
        /// before the progress is changed.
        /// </summary>
        protected void AddCountToProgress(int count, bool isTotal = true)
        {
            if (this._cts.IsCancellationRequested)
            {
                throw new OperationCanceledException(this._cts.Token);
            }

            this.UpdateProgress(ExtractionStatusType.Extracting, isTotal, count);
        }

        protected void UpdateProgress(ExtractionStatusType status, bool isTotal, int count)
        {
            this.ExtractionStatus = status;
            this._serverProcessor.OnUpdateProgress(status, isTotal, count);
        }


        public void Stop(bool isUserCreated)
        {
            if (this._FacebookWebExtractionUtil != null)
            {
                this._FacebookWebExtractionUtil.Stop();
            }

            if (this._addedElements != null)
            {
                this._addedElements.Clear();
            }

            // Checked again inside the lock so Cancel is called at most once, even if Stop is
            // called from several threads.
            if (!this.IsCanceled())
            {
                lock (this._syncToken)
                {
                    if (!this.IsCanceled())
                    {
                        this._cts.Cancel(false);
                    }
                }
            }
        }

        /// <summary>
        /// Check-and-record in one call: the first call for an id records it and returns false, and
        /// later calls return true.
        /// </summary>
        protected bool IdExists(string id)
        {
            if (this._addedElements.Contains(id))
            {
                return true;
            }

            this._addedElements.Add(id);
            return false;
        }
    }
}
