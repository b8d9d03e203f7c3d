// One dashboard banner from the server's banner list.
/// <summary>
/// A banner: its picture, where a click leads and, for a tournament banner, the tournament link.
/// </summary>
public class HTBanner {
    public string BannerID;
    public BannerCategories BannerCategory;
    public string visualUrl;
    public string linkUrl;
    public string TournamentLink;

    public HTBanner(string id, BannerCategories category, string visualUrl, string linkUrl, string tournamentLink) {
        this.BannerID = id;
        this.BannerCategory = category;
        this.visualUrl = visualUrl;
        this.linkUrl = linkUrl;
        this.TournamentLink = tournamentLink;
    }

    public enum BannerCategories {
        NONE,
        STATIC,
        EXTERNAL,
        STORE,
        TOURNAMENT
    }
}
