// Stand-in for the app store billing plug-in's product record (StoreKitProduct): data fields only.
// No store is reached from this build, so nothing is ever sold through it.
public class StoreKitProduct
{
	public string productIdentifier;
	public string title;
	public string description;
	public string price;
	public string currencySymbol;
}
