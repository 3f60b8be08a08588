namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the gender of a user.
    /// </summary>
    public enum Gender
    {
        // Gender is unknown.
        Unknown,

        // Gender is male.
        Male,

        // Gender is female.
        Female
    };

}
