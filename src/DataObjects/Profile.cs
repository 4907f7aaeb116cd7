using System;
using System.Collections.Generic;
using EvraTro.DataSource.SdkCommon.Domain;

namespace EvraTro.DataSource.FacebookDS.DataObjects
{
    /// <summary>The signed-in account's profile; a part the service did not give stays null.</summary>
    public class PublicProfile : TranslatedObject
    {
        public string Email { get; set; }
        public string Gender { get; set; }
        public string RelationshipStatus { get; set; }
        public string About { get; set; }
        public string Religion { get; set; }
        public Page Hometown { get; set; }
        public Page Location { get; set; }
        public List<EducationExperience> Education { get; set; }
        public List<Page> Languages { get; set; }
        public List<string> InterestedIn { get; set; }
        public FamilyList Family { get; set; }
        public List<WorkExperience> Work { get; set; }
    }

    /// <summary>A page named in a profile: a place, school, employer, position or language.</summary>
    public class Page : TranslatedObject
    {
        public string Name { get; set; }
    }

    public class EducationExperience
    {
        public Page School { get; set; }
    }

    /// <summary>Employer or Position may be null.</summary>
    public class WorkExperience
    {
        public Page Employer { get; set; }
        public Page Position { get; set; }
    }

    public class FamilyList
    {
        public List<FamilyMember> Data { get; set; } = new List<FamilyMember>();
    }

    public class FamilyMember : TranslatedObject
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Relationship { get; set; }
    }

    public class FacebokGroup : TranslatedObject
    {
        public string Name { get; set; }
    }

    public class FacebookLikedPage : Page
    {
    }

    /// <summary>A device or browser session that is signed in to the account.</summary>
    public class ActiveSession
    {
        public DateTimeOffset? Created { get; set; }
        public DateTimeOffset? Updated { get; set; }
        public string DeviceType { get; set; }
        public string Ip { get; set; }
        public string Browser { get; set; }
    }
}
