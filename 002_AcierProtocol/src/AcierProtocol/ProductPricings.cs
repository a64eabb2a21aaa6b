/*
 * Defines a protobuf-net message that wraps a single repeated list of ProductPricing entries under
 * field 1.
 */
namespace AcierProtocol
{
    using ProtoBuf;
    using System;
    
    [Serializable, ProtoContract(Name="ProductPricings")]
    public class ProductPricings : IExtensible
    {
        private ProductPricing[] _prices = new ProductPricing[0];
        private IExtension extensionObject;

        [ProtoMember(1, Name="prices", DataFormat=DataFormat.Default)]
        public ProductPricing[] prices
        {
            get
            {
                return this._prices;
            }
            // The value must be non-null. After the resize, element references are copied in, so
            // the list array is not shared with the caller.
            set
            {
                Array.Resize<ProductPricing>(ref this._prices, value.Length);
                value.CopyTo(this._prices, 0);
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
