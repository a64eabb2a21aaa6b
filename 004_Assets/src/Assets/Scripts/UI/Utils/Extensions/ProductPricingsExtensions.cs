/*
 * Finds a product's pricing by id in a ProductPricings list.
 */
using AcierProtocol;

namespace Assets.Scripts.UI.Utils.Extensions
{
    /// <summary>
    /// Syntax Sugar to avoid duplicated code
    /// </summary>
    public static class ProductPricingsExtensions
    {
        public static ProductPricing GetProductPricing(this ProductPricings _productPricings, string _id)
        {
            // A null pricing list gives null instead of throwing.
            if (_productPricings == null)
            {
                return null;
            }

            for (int i = 0; i < _productPricings.prices.Length; ++i)
            {
                ProductPricing pricing = _productPricings.prices[i];

                // Exact, case-sensitive id match. The first hit wins, and the result is null when
                // none matches.
                if (pricing.productId == _id)
                {
                    return pricing;
                }
            }

            return null;
        }

    }
}
