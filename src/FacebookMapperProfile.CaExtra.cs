/*
 * Registers AutoMapper maps from the Facebook data objects (profile, post, photo, video, activity)
 * to the CA models. For each map, a SelectedPropertiesToCaExtra instance built from chosen
 * source-property selectors is handed to MapFrom as the value source for CaExtra. The other
 * destination members are left to AutoMapper's default name matching.
 */
using AutoMapper;
using CloudAnalyzer.Models;
using CloudAnalyzer.Models.Models;
using DataSources.Common.Mappings;
using EvraTro.DataSource.FacebookDS.DataObjects;

namespace EvraTro.DataSource.FacebookDS
{
    public partial class FacebookMapperProfile : Profile
    {        
        /// <summary>
        /// AutoMapper runs this constructor when the profile is added to a configuration, so every
        /// map must be created here.
        /// </summary>
        public FacebookMapperProfile()
        {
            // One instance is built per map and reused for every object that map converts; only
            // ProfilePicturePath is selected.
            var profileContactExtra =
                new SelectedPropertiesToCaExtra<PublicProfile, CaUserProfile>(
                    x => x.ProfilePicturePath);
            CreateMap<PublicProfile, CaUserProfile>()
                .ForMember(x => x.CaExtra, opt =>
                {
                    opt.MapFrom(profileContactExtra);
                });

            // Four Post properties are selected, so adding a Post field to CaExtra means adding
            // its selector here.
            var itemSelectedProps = new SelectedPropertiesToCaExtra<DataObjects.Post, CaPost>(
                x => x.Link, x => x.PostAuthorPhotoPath, x => x.PostAuthorThumbnailPhotoPath, x => x.ContactCaId);
            CreateMap<DataObjects.Post, CaPost>()
                .ForMember(x => x.CaExtra, opt =>
                {
                    opt.MapFrom(itemSelectedProps);
                });


            var photoSelectedProps = new SelectedPropertiesToCaExtra<DataObjects.Photo, CaSocialFile>(
                    x=>x.ContactCaId, x => x.Width, x=>x.Height, x => x.SourcePath, x => x.SourceUrl, 
                    x => x.ThumbNailPath, x => x.ThumbNailUrl);

            // This map has no member options, so only same-named members are copied.
            CreateMap<DataObjects.Photo, DataObjects.Contact>();
            CreateMap<DataObjects.Photo, CaSocialFile>()
                .ForMember(x => x.CaExtra, opt =>
                {
                    opt.MapFrom(photoSelectedProps);
                });

            var videoSelectedProps =
                new SelectedPropertiesToCaExtra<DataObjects.Video, CaSocialFile>(
                    x => x.ContactCaId, x => x.SourcePath, x => x.SourceUrl, x => x.Bitrate);
            CreateMap<DataObjects.Video, CaSocialFile>()
                .ForMember(x=>x.CaExtra, opt=>
                {
                    opt.MapFrom(videoSelectedProps);
                });

            // The selectors match those below, but the generic destination type differs, so one
            // instance cannot serve both Activity maps.
            var activityItemSelectedProps =
                new SelectedPropertiesToCaExtra<DataObjects.Activity, CaPost>
                (x => x.Id,
                x => x.ActivityProfilePhotoPath,
                x => x.ActivityProfileThumbnailPhotoPath,
                    x => x.ContactCaId
                );

            var activitySelectedProps =
                new SelectedPropertiesToCaExtra<DataObjects.Activity, CaSearchHistory>
                (x => x.Id,
                x => x.ActivityProfilePhotoPath,
                x => x.ActivityProfileThumbnailPhotoPath,
                    x => x.ContactCaId
                );

            CreateMap<DataObjects.Activity, CaPost>()
                .ForMember(x => x.CaExtra, opt =>
                {
                    opt.MapFrom(activityItemSelectedProps);                    
                });

            // Activity has two targets; the destination type passed to Map decides which map, and
            // so which CaExtra source, runs.
            CreateMap<DataObjects.Activity, CaSearchHistory>()
                .ForMember(x => x.CaExtra, opt =>
                {
                    opt.MapFrom(activitySelectedProps);
                });
        }
    }
}
