using ZucksAdNetwork;


public class ZucksBanner : ZucksAdNetworkBanner
{
    // Start is called before the first frame update
    void Start()
    {
        // Shows the banner as soon as the component starts.
        base.Show();
    }
}
