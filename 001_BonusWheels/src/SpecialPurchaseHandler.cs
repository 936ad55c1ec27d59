// A purchase that gives something other than its package's credits: the handler that can handle a package id
// grants it, or undoes what a failed purchase started.
public abstract class SpecialPurchaseHandler
{
	public virtual string PackageId
	{
		get { return string.Empty; }
	}

	public virtual bool CanHandlePurchase(string id)
	{
		return id == PackageId;
	}

	public virtual void HandlePurchase(ref PurchaseModel purchased)
	{
	}

	public virtual void HandlePurchaseFailed()
	{
	}
}
