// Stand-in for Unity IAP (billing): the module interface that StandardPurchasingModule implements.
namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}
