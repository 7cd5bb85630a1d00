/*
 * Plain data for one tradable contract in the account's contract list: symbol, root, contract
 * month and year, tick size, point value, price format and id.
 */
using Transact.CommonEnums;

namespace TransactPlugin.Infrastructure
{
	internal sealed class Contract
	{
		public string Symbol { get; set; }
		public string Root { get; set; }
		public short ContractMonth { get; set; }
		public short ContractYear { get; set; }
		public double TickSize { get; set; }
		public double PointValue { get; set; }
		public enumPriceFormatCode PriceFormat { get; set; }
		public int Id { get; set; }
	}
}
