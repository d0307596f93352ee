/*
 * Converts batches of SAP records (deliveries, invoices, service coupons, part orders, back and
 * lapse orders, credit limits and ledger lines) into in-memory DataTables. Each table goes to a
 * stored procedure through the Db or DbPf04 member, and the method returns the integer those calls
 * report. Text fields are parsed into decimals and dates on the way in, and a failed parse leaves
 * zero or DateTime.MinValue instead of raising an error. Deliveries, invoices and back and lapse
 * orders are split per record between two tables of identical shape, one for Db and one for
 * DbPf04, and both calls are made on every invocation. The part-order response path reads a result
 * set back and, on a positive result, calls EmailUtility.SendSpdEmail once per row of a second
 * result set. The methods keep no state of their own, can be called in any order, and share only
 * the Db, DbPf04 and log members.
 */
using Zalbevan.CDMS.BusinessModel.SAP;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.SAP;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;

namespace Zalbevan.CDMS.Repository.Implementations.SAP
{
	public partial class SAPRepository : ISAPRepository
	{
		#region Public Functions

		#region SaveDeliveryDetail

		/// <summary>
		/// Returns the figure from the Db call when it is above zero, otherwise the figure from the
		/// DbPf04 call. The result therefore does not show how the records were split between the
		/// two tables.
		/// </summary>
		public int SaveDeliveryDetail(DeliveryDetail[] list)
		{
			int _RowsAffected = 0;
			int _RowsAffectedPf = 0;
			DataTable dtl = new DataTable();
			// Column order here is the contract with Rows.Add below, which fills columns by
			// position. If the value list drifts out of step, data lands in the wrong column, or
			// Rows.Add throws when a value cannot be converted, such as text reaching the decimal
			// qty column.
			dtl.Columns.AddRange(new DataColumn[] {	new DataColumn(SAP_Delivery_Master_Properties.odr_no, typeof(string)),
													new DataColumn(SAP_Delivery_Master_Properties.odr_date, typeof(DateTime)),
													new DataColumn(SAP_Delivery_Master_Properties.delivery_status, typeof(string)),
													new DataColumn(SAP_Delivery_Master_Properties.part_no, typeof(string)),
													new DataColumn(SAP_Delivery_Master_Properties.qty, typeof(decimal)),
													new DataColumn(SAP_Delivery_Master_Properties.delivery_no, typeof(string)),
													new DataColumn(SAP_Delivery_Master_Properties.delivery_date, typeof(DateTime)),
													new DataColumn(SAP_Delivery_Master_Properties.item_no, typeof(string)),
													new DataColumn(SAP_Delivery_Master_Properties.field_1, typeof(string)),
													new DataColumn(SAP_Delivery_Master_Properties.field_2, typeof(string)),
													new DataColumn(SAP_Delivery_Master_Properties.field_3, typeof(string)),
													new DataColumn(SAP_Delivery_Master_Properties.message_id, typeof(string)),
													new DataColumn(SAP_Delivery_Master_Properties.status, typeof(string)),
													new DataColumn(SAP_Delivery_Master_Properties.last_updated_date, typeof(DateTime)),
												 });

			// Datatable for PF04

			DataTable dtlpf = new DataTable();
			// Same fourteen columns in the same order as dtl, so a record routed to either table
			// uses the identical Rows.Add argument list.
			dtlpf.Columns.AddRange(new DataColumn[] {	new DataColumn(SAP_Delivery_Master_Properties.odr_no, typeof(string)),
													new DataColumn(SAP_Delivery_Master_Properties.odr_date, typeof(DateTime)),
													new DataColumn(SAP_Delivery_Master_Properties.delivery_status, typeof(string)),
													new DataColumn(SAP_Delivery_Master_Properties.part_no, typeof(string)),
													new DataColumn(SAP_Delivery_Master_Properties.qty, typeof(decimal)),
													new DataColumn(SAP_Delivery_Master_Properties.delivery_no, typeof(string)),
													new DataColumn(SAP_Delivery_Master_Properties.delivery_date, typeof(DateTime)),
													new DataColumn(SAP_Delivery_Master_Properties.item_no, typeof(string)),
													new DataColumn(SAP_Delivery_Master_Properties.field_1, typeof(string)),
													new DataColumn(SAP_Delivery_Master_Properties.field_2, typeof(string)),
													new DataColumn(SAP_Delivery_Master_Properties.field_3, typeof(string)),
													new DataColumn(SAP_Delivery_Master_Properties.message_id, typeof(string)),
													new DataColumn(SAP_Delivery_Master_Properties.status, typeof(string)),
													new DataColumn(SAP_Delivery_Master_Properties.last_updated_date, typeof(DateTime)),
												 });
			// Each record lands in exactly one of the two tables. A null list throws here before
			// either database call, while an empty list still reaches both calls with zero-row
			// tables.
			foreach (DeliveryDetail e in list)
			{
				decimal _DecQty;
				// decimal.TryParse uses the current culture and leaves _DecQty at 0 for null,
				// empty or unparsable text, so a bad quantity is stored as 0 rather than rejecting
				// the row. For example, under a culture with a dot separator, "12.50" becomes
				// 12.50 and "abc" becomes 0.
				decimal.TryParse(e.Qty, out _DecQty);

				DateTime DtMinUpd;
				// Fallback timestamp built from Common.MinDate with the FullDateDB pattern. It is
				// used below only when the record's own timestamp comes out as DateTime.MinValue,
				// and it is itself DateTime.MinValue if Common.MinDate does not match the pattern.
				DateTime.TryParseExact(Common.Common.MinDate, new string[] { Common.Common.FullDateDB }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DtMinUpd);

				DateTime DtUpd;
				// A failed exact parse, including null or text in any other layout, leaves DtUpd
				// at DateTime.MinValue. That value is the signal tested in the last Rows.Add
				// argument.
				DateTime.TryParseExact(e.LastUpdatedDate, new string[] { Common.Common.FullDateDB }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DtUpd);

				DateTime DtOrderDt;
				// Order and delivery dates use the shorter DBDate pattern and have no fallback, so
				// text that fails to match is stored as DateTime.MinValue.
				DateTime.TryParseExact(e.OdrDate, new string[] { Common.Common.DBDate }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DtOrderDt);

				DateTime DtDeliveryDt;
				DateTime.TryParseExact(e.DeliveryDate, new string[] { Common.Common.DBDate }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DtDeliveryDt);
				// Routing is an exact, case-sensitive match on "PF". A null flag, "pf" or any
				// other value sends the record to dtl and the Db call.
				if (e.DBFlag == "PF")
				{
					// The last argument swaps an unparsed timestamp for DtMinUpd. For example, a
					// null LastUpdatedDate gives DtUpd = DateTime.MinValue, so the row gets the
					// date parsed from Common.MinDate.
					dtlpf.Rows.Add(e.OdrNo, DtOrderDt, e.Delivery_Status, e.PartNo, _DecQty, e.DeliveryNo, DtDeliveryDt, e.ItemNo, e.AddField1, e.AddField2, e.AddField3, e.MessageId, e.Status, (DtUpd == DateTime.MinValue) ? DtMinUpd : DtUpd);
				}
				else
				{
					dtl.Rows.Add(e.OdrNo, DtOrderDt, e.Delivery_Status, e.PartNo, _DecQty, e.DeliveryNo, DtDeliveryDt, e.ItemNo, e.AddField1, e.AddField2, e.AddField3, e.MessageId, e.Status, (DtUpd == DateTime.MinValue) ? DtMinUpd : DtUpd);
				}
			}
			// Both bulk calls run on every invocation, even when one table has no rows, and
			// nothing here ties them together. If the DbPf04 call throws, the Db call has already
			// run and its count never reaches the caller.
			_RowsAffected = Db.BulkInstert2("usp_sap_delivery_ins_upd", dtl, "tbl_delivery", Common.Common.CmdTimeout);
			_RowsAffectedPf = DbPf04.BulkInstert2("usp_sap_delivery_ins_upd", dtlpf, "tbl_delivery", Common.Common.CmdTimeout);

			// Example: if Db reports 3 and DbPf04 reports 5, the method returns 3. If Db reports 0
			// and DbPf04 reports 5, it returns 5. A negative Db figure is also passed over in
			// favour of the DbPf04 one.
			if (_RowsAffected > 0)
				return _RowsAffected;
			else
				return _RowsAffectedPf;
		}

		#endregion SaveDeliveryDetail

		#region SaveInvoice

		/// <summary>
		/// Splits invoice lines by division rather than by a flag, then follows the same two-call,
		/// first-positive-result pattern as SaveDeliveryDetail.
		/// </summary>
		public int SaveInvoice(Invoice[] list)
		{
			DataTable dt = new DataTable();
			// Every column except last_updated_date is typed string. Amounts, quantities,
			// percentages and dates therefore pass through exactly as received, and this method
			// does no numeric or date conversion on them.
			dt.Columns.AddRange(new DataColumn[]
			{
				new DataColumn(SAP_Invoice_Master_Properties.invoice_no, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.invoice_date, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.lr_no, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.dealer_code, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.billed_value, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.net_invoice_value, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.pan_no, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.bill_type, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.division, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.item_no, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.material, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.quanitiy, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.dwsp_odr_no, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.purchase_date, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.sap_odr_no, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.sales_date, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.delivery_no, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.delivery_item, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.delivery_date, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.net_value, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.gross_price, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.gross_value, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.sub_total_1, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.sub_total_2, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.sub_total_6, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.gst_tax_inv_no, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.sgst_tax_percent, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.sgst_tax_value, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.cgst_tax_percent, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.cgst_tax_value, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.igst_tax_percent, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.igst_tax_value, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.message_id, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.status, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.last_updated_date, typeof(DateTime)),
			});

			DataTable dtpf = new DataTable();
			// Identical schema to dt in the same 35-column order, so both Rows.Add calls below
			// share one argument list.
			dtpf.Columns.AddRange(new DataColumn[]
			{
				new DataColumn(SAP_Invoice_Master_Properties.invoice_no, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.invoice_date, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.lr_no, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.dealer_code, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.billed_value, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.net_invoice_value, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.pan_no, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.bill_type, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.division, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.item_no, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.material, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.quanitiy, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.dwsp_odr_no, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.purchase_date, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.sap_odr_no, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.sales_date, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.delivery_no, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.delivery_item, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.delivery_date, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.net_value, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.gross_price, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.gross_value, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.sub_total_1, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.sub_total_2, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.sub_total_6, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.gst_tax_inv_no, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.sgst_tax_percent, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.sgst_tax_value, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.cgst_tax_percent, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.cgst_tax_value, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.igst_tax_percent, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.igst_tax_value, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.message_id, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.status, typeof(string)),
				new DataColumn(SAP_Invoice_Master_Properties.last_updated_date, typeof(DateTime)),
			});

			foreach (Invoice e in list)
			{
				DateTime DtMinUpd;
				// Same Common.MinDate fallback as in SaveDeliveryDetail, recomputed for each
				// record.
				DateTime.TryParseExact(Common.Common.MinDate, new string[] { Common.Common.FullDateDB }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DtMinUpd);

				DateTime DtUpd;
				// Null or mismatched LastUpdatedDate text leaves DtUpd at DateTime.MinValue, which
				// triggers the fallback in Rows.Add.
				DateTime.TryParseExact(e.LastUpdatedDate, new string[] { Common.Common.FullDateDB }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DtUpd);

				// A record goes to dtpf when its Division equals either Common.PF04_Division_56 or
				// Common.PF04_Division_57. Every other division goes to dt.
				if (e.Division == Common.Common.PF04_Division_56 || e.Division == Common.Common.PF04_Division_57)
				{
					// Argument order mirrors the column list one for one. Adding a column means
					// adding its value at the same position here and in the else branch.
					dtpf.Rows.Add(e.InvoiceNo, e.InvoiceDate, e.LRNo, e.DealerCode, e.BilledValue, e.NetInvoiceValue, e.PanNo, e.BillType, e.Division, e.ItemNo, e.Material, e.Quantity, e.DWSPOdrNo, e.PurchDate, e.SAPOdrNo, e.SalesDate, e.DeliveryNo, e.DeliveryItem, e.DeliveryDate, e.NetValue, e.GrossPrice, e.GrossValue, e.Subtotal1, e.Subtotal2, e.Subtotal6,
												e.GSTTaxInvNo, e.TaxPercentage_SGST, e.TaxValue_SGST, e.TaxPercentage_CGST, e.TaxValue_CGST, e.TaxPercentage_IGST, e.TaxValue_IGST, e.MessageId, e.Status, (DtUpd == DateTime.MinValue) ? DtMinUpd : DtUpd);
				}
				else
				{
					dt.Rows.Add(e.InvoiceNo, e.InvoiceDate, e.LRNo, e.DealerCode, e.BilledValue, e.NetInvoiceValue, e.PanNo, e.BillType, e.Division, e.ItemNo, e.Material, e.Quantity, e.DWSPOdrNo, e.PurchDate, e.SAPOdrNo, e.SalesDate, e.DeliveryNo, e.DeliveryItem, e.DeliveryDate, e.NetValue, e.GrossPrice, e.GrossValue, e.Subtotal1, e.Subtotal2, e.Subtotal6,
												e.GSTTaxInvNo, e.TaxPercentage_SGST, e.TaxValue_SGST, e.TaxPercentage_CGST, e.TaxValue_CGST, e.TaxPercentage_IGST, e.TaxValue_IGST, e.MessageId, e.Status, (DtUpd == DateTime.MinValue) ? DtMinUpd : DtUpd);
				}
			}
			int _RowsAffected = 0;
			int _RowsAffectedPf = 0;
			// Db receives every division except the two PF04 ones, and DbPf04 receives those two.
			// Both calls run even when a table is empty.
			_RowsAffected = Db.BulkInstert2("usp_sap_invoice_ins_upd", dt, "@tbl_invoice", Common.Common.CmdTimeout);
			_RowsAffectedPf = DbPf04.BulkInstert2("usp_sap_invoice_ins_upd", dtpf, "@tbl_invoice", Common.Common.CmdTimeout);
			// Same selection as in SaveDeliveryDetail: the Db figure wins whenever it is above
			// zero.
			if (_RowsAffected > 0)
				return _RowsAffected;
			else
				return _RowsAffectedPf;
		}

		#endregion SaveInvoice

		#region SaveFreeServiceCoupon

		/// <summary>
		/// Coupon records carry no routing flag, so every record goes into one table and one Db
		/// call, whose integer result is returned unchanged.
		/// </summary>
		public int SaveFreeServiceCoupon(FreeServiceCoupon[] list)
		{
			DataTable dt = new DataTable();
			// Twenty-three columns, all text except last_updated_date. The single Rows.Add call
			// below must supply values in exactly this order.
			dt.Columns.AddRange(new DataColumn[]
			{
				new DataColumn(SAP_AWADD_Report_Master_Properties.awaddr_no, typeof(string)),
				new DataColumn(SAP_AWADD_Report_Master_Properties.tractor_sr_no, typeof(string)),
				new DataColumn(SAP_AWADD_Report_Master_Properties.delivery_date, typeof(string)),
				new DataColumn(SAP_AWADD_Report_Master_Properties.receiving_date, typeof(string)),
				new DataColumn(SAP_AWADD_Report_Master_Properties.hours, typeof(string)),
				new DataColumn(SAP_AWADD_Report_Master_Properties.seller_dlr_code, typeof(string)),
				new DataColumn(SAP_AWADD_Report_Master_Properties.purchase_name, typeof(string)),
				new DataColumn(SAP_AWADD_Report_Master_Properties.village, typeof(string)),
				new DataColumn(SAP_AWADD_Report_Master_Properties.post_office, typeof(string)),
				new DataColumn(SAP_AWADD_Report_Master_Properties.state, typeof(string)),
				new DataColumn(SAP_AWADD_Report_Master_Properties.district, typeof(string)),
				new DataColumn(SAP_AWADD_Report_Master_Properties.pincode, typeof(string)),
				new DataColumn(SAP_AWADD_Report_Master_Properties.total_farm, typeof(string)),
				new DataColumn(SAP_AWADD_Report_Master_Properties.own, typeof(string)),
				new DataColumn(SAP_AWADD_Report_Master_Properties.lease, typeof(string)),
				new DataColumn(SAP_AWADD_Report_Master_Properties.previous_tractor, typeof(string)),
				new DataColumn(SAP_AWADD_Report_Master_Properties.model, typeof(string)),
				new DataColumn(SAP_AWADD_Report_Master_Properties.field_1, typeof(string)),
				new DataColumn(SAP_AWADD_Report_Master_Properties.field_2, typeof(string)),
				new DataColumn(SAP_AWADD_Report_Master_Properties.field_3, typeof(string)),
				new DataColumn(SAP_AWADD_Report_Master_Properties.message_id, typeof(string)),
				new DataColumn(SAP_AWADD_Report_Master_Properties.status, typeof(string)),
				new DataColumn(SAP_AWADD_Report_Master_Properties.last_updated_date, typeof(DateTime)),
			});
			foreach (FreeServiceCoupon s in list)
			{
				DateTime DtMinUpd;
				DateTime.TryParseExact(Common.Common.MinDate, new string[] { Common.Common.FullDateDB }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DtMinUpd);

				DateTime DtUpd;
				// Timestamp handling matches the other methods: a failed parse leaves
				// DateTime.MinValue, which the last Rows.Add argument replaces with DtMinUpd.
				DateTime.TryParseExact(s.LastUpdatedDate, new string[] { Common.Common.FullDateDB }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DtUpd);

				dt.Rows.Add(s.AWADDRNumber, s.TractorSrNo, s.DeliveryDate, s.ReceivingDate, s.Hours, s.SellerDlrCode, s.PurchaserName, s.Village, s.PostOffice, s.State, s.District, s.PinCode, s.TotalFarm, s.Own, s.Lease, s.PreviousTractor, s.Model, s.AddField1, s.AddField2, s.AddField3, s.MessageId, s.Status, (DtUpd == DateTime.MinValue) ? DtMinUpd : DtUpd);
			}
			// A null list throws at the foreach before this call. An empty list still reaches it
			// with a table of zero rows.
			int _RowsAffected = Db.BulkInstert2("usp_sap_awadd_report_master_ins_upd", dt, "@tbl_awadd_report_master", Common.Common.CmdTimeout);
			return _RowsAffected;
		}

		#endregion SaveFreeServiceCoupon

		#region SavePartOrder

		/// <summary>
		/// Every row gets the same order_id in its leading odr_id column and the same sap_odr_no in
		/// its last column, both from the parameters. The line_sap_odr_no column comes from each
		/// record's own SAPOrderNo.
		/// </summary>
		public int SavePartOrder(PartOrder[] list, int order_id, string sap_odr_no)
		{
			DataTable dt = new DataTable();
			// The first column is named by the literal "odr_id" rather than a
			// SAP_Spare_Order_Master_Properties member. qty and price are the only decimal
			// columns.
			dt.Columns.AddRange(new DataColumn[]
			{
				new DataColumn("odr_id", typeof(int)),
				new DataColumn(SAP_Spare_Order_Master_Properties.odr_no, typeof(string)),
				new DataColumn(SAP_Spare_Order_Master_Properties.odr_type_code, typeof(string)),
				new DataColumn(SAP_Spare_Order_Master_Properties.channel_code, typeof(string)),
				new DataColumn(SAP_Spare_Order_Master_Properties.dealer_code, typeof(string)),
				new DataColumn(SAP_Spare_Order_Master_Properties.odr_date, typeof(string)),
				new DataColumn(SAP_Spare_Order_Master_Properties.consignee_code, typeof(string)),
				new DataColumn(SAP_Spare_Order_Master_Properties.sales_org, typeof(string)),
				new DataColumn(SAP_Spare_Order_Master_Properties.plant_code, typeof(string)),
				new DataColumn(SAP_Spare_Order_Master_Properties.area_office_code, typeof(string)),
				new DataColumn(SAP_Spare_Order_Master_Properties.product_type_code, typeof(string)),
				new DataColumn(SAP_Spare_Order_Master_Properties.tractor_sr_no, typeof(string)),
				new DataColumn(SAP_Spare_Order_Master_Properties.part_no, typeof(string)),
				new DataColumn(SAP_Spare_Order_Master_Properties.qty, typeof(decimal)),
				new DataColumn(SAP_Spare_Order_Master_Properties.price, typeof(decimal)),
				new DataColumn(SAP_Spare_Order_Master_Properties.sap_field_1, typeof(string)),
				new DataColumn(SAP_Spare_Order_Master_Properties.sap_field_2, typeof(string)),
				new DataColumn(SAP_Spare_Order_Master_Properties.sap_field_3, typeof(string)),
				new DataColumn(SAP_Spare_Order_Master_Properties.sap_message_id, typeof(string)),
				new DataColumn(SAP_Spare_Order_Master_Properties.sap_message, typeof(string)),
				new DataColumn(SAP_Spare_Order_Master_Properties.sap_status, typeof(string)),
				new DataColumn(SAP_Spare_Order_Master_Properties.line_sap_odr_no, typeof(string)),
				new DataColumn(SAP_Spare_Order_Master_Properties.sap_odr_no, typeof(string)),
			});
			foreach (PartOrder e in list)
			{
				decimal _DecQty;
				// Current-culture parse with no error path: null or unparsable Qty becomes 0.
				decimal.TryParse(e.Qty, out _DecQty);
				decimal _DecPrice;
				// Price is parsed the same way, so a price of "n/a" is stored as 0 rather than
				// rejecting the line.
				decimal.TryParse(e.Price, out _DecPrice);

				// Twenty-three values in column order, starting with the order_id parameter and
				// ending with the sap_odr_no parameter.
				dt.Rows.Add(order_id, e.OdrNo, e.OdrTypeCode, e.ChannelCode, e.DealerCode, e.OdrDate, e.ConsigneeCode, e.SalesOrg, e.PlantCode, e.AreaOfficeCode, e.ProductTypeCode, e.TractorSrNo, e.PartNo, _DecQty, _DecPrice, e.AddField1, e.AddField2, e.AddField3, e.MessageId, e.Message, e.Status, e.SAPOrderNo, sap_odr_no);
			}
			// Single Db call with no PF04 counterpart. Its integer is returned as is.
			int _RowsAffected = Db.BulkInstert2("usp_sap_part_order_ins_upd", dt, "@tbl_part_order", Common.Common.CmdTimeout);
			return _RowsAffected;
		}

		#endregion SavePartOrder

		#region SavePartOrder2

		/// <summary>
		/// Unlike the bulk methods, this one reads a result set back. It passes the table and the
		/// po_ids string to usp_sap_part_order_ins_upd_2 and returns the "result" value from the
		/// first row of the first table, or 0 when no such row comes back.
		/// </summary>
		public int SavePartOrder2(SAP_SpareOrder_Response_Record[] list, string po_ids)
		{
			// Stays 0 unless the first result table has a row, so 0 covers both a null data set
			// and an empty one.
			int _Result = 0;
			DataTable dt = new DataTable();
			// Column names are literals here, not property constants. po_id and pol_id are the
			// only int columns, so POId and POLId must convert to int or Rows.Add throws.
			dt.Columns.AddRange(new DataColumn[]
			{
				new DataColumn("po_id", typeof(int)),
				new DataColumn("pol_id", typeof(int)),
				new DataColumn("odr_no", typeof(string)),
				new DataColumn("odr_type_code", typeof(string)),
				new DataColumn("channel_code", typeof(string)),
				new DataColumn("dealer_code", typeof(string)),
				new DataColumn("odr_date", typeof(string)),
				new DataColumn("consignee_code", typeof(string)),
				new DataColumn("sales_org", typeof(string)),
				new DataColumn("plant_code", typeof(string)),
				new DataColumn("area_office_code", typeof(string)),
				new DataColumn("product_type_code", typeof(string)),
				new DataColumn("tractor_sr_no", typeof(string)),
				new DataColumn("part_no", typeof(string)),
				new DataColumn("qty", typeof(decimal)),
				new DataColumn("price", typeof(decimal)),
				new DataColumn("sap_field_1", typeof(string)),
				new DataColumn("sap_field_2", typeof(string)),
				new DataColumn("sap_field_3", typeof(string)),
				new DataColumn("sap_message_id", typeof(string)),
				new DataColumn("sap_message", typeof(string)),
				new DataColumn("sap_status", typeof(string)),
				new DataColumn("line_sap_odr_no", typeof(string)),
				new DataColumn("sap_odr_no", typeof(string)),
				new DataColumn("sap_dlr_code", typeof(string)),
			});
			foreach (SAP_SpareOrder_Response_Record e in list)
			{
				decimal _DecQty;
				// Null or unparsable Qty becomes 0 under the current culture.
				decimal.TryParse(e.Qty, out _DecQty);
				decimal _DecPrice;
				// Price follows the same rule: any text that does not parse is stored as 0.
				decimal.TryParse(e.Price, out _DecPrice);

				// Twenty-five values in column order, ending with SAPOrderNo in sap_odr_no and
				// SAPDealerCode in sap_dlr_code.
				dt.Rows.Add(e.POId, e.POLId, e.OdrNo, e.OdrTypeCode, e.ChannelCode, e.DealerCode, e.OdrDate, e.ConsigneeCode, e.SalesOrg, e.PlantCode, e.AreaOfficeCode, e.ProductTypeCode, e.TractorSrNo, e.PartNo, _DecQty, _DecPrice, e.AddField1, e.AddField2, e.AddField3, e.MessageId, e.Message, e.Status, e.LineSAPOrderNo, e.SAPOrderNo, e.SAPDealerCode);
			}
			DbParam[] Params = new DbParam[2];
			// po_ids is passed as one VarChar value and is not split or checked here.
			Params[0] = new DbParam("@po_ids", po_ids, SqlDbType.VarChar);
			// SqlDbType.Structured marks the DataTable as a table-valued parameter. Its column
			// order and types therefore have to line up with the table type the procedure
			// declares.
			Params[1] = new DbParam("@tbl_part_order", dt, SqlDbType.Structured);
			DataSet ds = Db.GetDataSet("usp_sap_part_order_ins_upd_2", Params);
			// Guards against a null data set, no tables or an empty first table. In any of those
			// cases the method returns 0 and skips the email step.
			if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
			{
				// Only the "result" column of the first row is read, and any further rows in the
				// first table are ignored.
				_Result = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
				// Emails are attempted only when the result is positive and a second table with at
				// least one row is present. A result of 0 or below skips them even when that table
				// has rows.
				if (_Result > 0 && ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
				{
					foreach (DataRow dr in ds.Tables[1].Rows)
					{
						// Convert.ToString turns a DBNull column into an empty string, so a
						// missing CC or BCC address arrives as "". Every "[reason]" in content is
						// replaced with the row's reason, e.g. "Order rejected: [reason]" with
						// reason "Out of stock" gives "Order rejected: Out of stock". With no
						// try/catch, an exception from one call ends the loop and the method.
						EmailUtility.SendSpdEmail(Convert.ToString(dr["DealerEmail"]), Convert.ToString(dr["CCMEmail"]), Convert.ToString(dr["BCCMEmail"]), "", "", "", Convert.ToString(dr["Subjects"]), Convert.ToString(dr["content"]).Replace("[reason]", Convert.ToString(dr["reason"])));
					}
				}
			}
			return _Result;
		}

		#endregion SavePartOrder2

		#region UpdatePartPrice

		/// <summary>
		/// Takes no input and runs usp_material_price_upd through Db.Insert with the web-service
		/// timeout, returning that call's integer unchanged.
		/// </summary>
		public int UpdatePartPrice()
		{
			try
			{
				return Db.Insert("usp_material_price_upd", null, true, Common.Common.WebServiceTimeout);
 			}
			catch (Exception ex)
			{
				// Any exception is logged and swallowed, so a return of 0 can mean either a
				// failure or a call that itself reported 0.
				log.Error("Error in SAP.UpdatePartPrice", ex);
				return 0;
			}
		}

		#endregion UpdatePartPrice

		#region UpdatePartPriceCDMS

		/// <summary>
		/// Same shape as UpdatePartPrice but uses DbPf04 and a different procedure. The two methods
		/// are independent, and neither calls the other.
		/// </summary>
		public int UpdatePartPriceCDMS()
		{
			try
			{
				return DbPf04.Insert("usp_material_price_upd_cdms_new", null, true, Common.Common.WebServiceTimeout);
			}
			catch (Exception ex)
			{
				// As above, a caught exception is logged and turned into a 0 result, so the caller
				// sees no exception.
				log.Error("Error in SAP.UpdatePartPriceCDMS", ex);
				return 0;
			}
		}

		#endregion UpdatePartPriceCDMS

		#region SaveBackAndLapseOrder

		/// <summary>
		/// Splits records by DBFlag between Db and DbPf04 like SaveDeliveryDetail. It keeps every
		/// data field as a string and applies no Common.MinDate fallback to the timestamp.
		/// </summary>
		public int SaveBackAndLapseOrder(BackAndLapseOrder[] list)
		{
			DataTable dt = new DataTable();
			// All columns are strings except last_updated_date, so quantities and values such as
			// order_qty or back_lapse_order_value are stored exactly as received.
			dt.Columns.AddRange(new DataColumn[]
			{
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.back_lapse_order_no, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.back_lapse_order_date, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.order_indicator, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.dealer_code, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.distributor_channel, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.part_order_no, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.part_order_date, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.part_no, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.part_desc, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.order_qty, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.allocated_qty, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.confirm_qty, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.billing_qty, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.back_lapse_order_qty, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.back_lapse_order_value, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.order_type, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.area_office, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.plant_code, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.field_1, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.field_2, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.field_3, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.message_id, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.status, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.last_updated_date, typeof(DateTime)),
			});
			DataTable dtpf = new DataTable();
			// Same 24 columns in the same order as dt, so both branches below pass the same
			// argument list.
			dtpf.Columns.AddRange(new DataColumn[]
			{
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.back_lapse_order_no, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.back_lapse_order_date, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.order_indicator, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.dealer_code, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.distributor_channel, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.part_order_no, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.part_order_date, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.part_no, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.part_desc, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.order_qty, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.allocated_qty, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.confirm_qty, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.billing_qty, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.back_lapse_order_qty, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.back_lapse_order_value, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.order_type, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.area_office, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.plant_code, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.field_1, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.field_2, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.field_3, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.message_id, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.status, typeof(string)),
				new DataColumn(SAP_Back_And_Lapse_Order_Properties.last_updated_date, typeof(DateTime)),
			});
			foreach (BackAndLapseOrder e in list)
			{
				DateTime DtUpd;
				// With no fallback here, an unparsable or null LastUpdatedDate goes into the row
				// as DateTime.MinValue.
				DateTime.TryParseExact(e.LastUpdatedDate, new string[] { Common.Common.FullDateDB }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DtUpd);

				// Exact, case-sensitive "PF" match. Any other flag, including null, routes the
				// record to dt and the Db call.
				if (e.DBFlag == "PF")
				{
					dtpf.Rows.Add(e.BackLapseOrderNo, e.BackLapseOrderDate, e.OrderIndicator, e.DealerCode, e.DistributorChannel, e.PartOrderNo, e.PartOrderDate, e.PartNo, e.PartDesc, e.OrderQty, e.AllocatedQty, e.ConfirmQty, e.BillingQty, e.BackLapseOrderQty, e.BackLapseOrderValue, e.OrderType, e.AreaOffice, e.PlantCode, e.AddField1, e.AddField2, e.AddField3, e.MessageId, e.Status, DtUpd);
				}
				else
				{
					dt.Rows.Add(e.BackLapseOrderNo, e.BackLapseOrderDate, e.OrderIndicator, e.DealerCode, e.DistributorChannel, e.PartOrderNo, e.PartOrderDate, e.PartNo, e.PartDesc, e.OrderQty, e.AllocatedQty, e.ConfirmQty, e.BillingQty, e.BackLapseOrderQty, e.BackLapseOrderValue, e.OrderType, e.AreaOffice, e.PlantCode, e.AddField1, e.AddField2, e.AddField3, e.MessageId, e.Status, DtUpd);
				}
			}
			int _RowsAffected = 0; int _RowsAffctedPf = 0;
			// Both calls run on every invocation, even when one of the tables is empty.
			_RowsAffected = Db.BulkInstert2("usp_sap_back_lapse_order_ins_upd", dt, "@tbl_back_lapse_order", Common.Common.CmdTimeout);
			_RowsAffctedPf = DbPf04.BulkInstert2("usp_sap_back_lapse_order_ins_upd", dtpf, "@tbl_back_lapse_order", Common.Common.CmdTimeout);
			// If Db reports 0 and DbPf04 reports 4, the method returns 4. If Db reports 2, it
			// returns 2 whatever DbPf04 reported.
			if (_RowsAffected > 0)
				return _RowsAffected;
			else
				return _RowsAffctedPf;
		}

		#endregion SaveBackAndLapseOrder

		#region SaveCreditDebit

		/// <summary>
		/// Credit records go to Db only. The timestamp is parsed as in the other methods, with no
		/// fallback.
		/// </summary>
		public int SaveCreditDebit(CreditDebit[] list)
		{
			DataTable dt = new DataTable();
			// Eleven columns, all text except last_updated_date, so limits and percentages are
			// kept as received.
			dt.Columns.AddRange(new DataColumn[]
			{
				new DataColumn(SAP_Credit_Debit_Properties.dealer_code, typeof(string)),
				new DataColumn(SAP_Credit_Debit_Properties.dealer_limit, typeof(string)),
				new DataColumn(SAP_Credit_Debit_Properties.avail_credit_limit, typeof(string)),
				new DataColumn(SAP_Credit_Debit_Properties.avail_percentage, typeof(string)),
				new DataColumn(SAP_Credit_Debit_Properties.crdt_ctrl_area, typeof(string)),
				new DataColumn(SAP_Credit_Debit_Properties.field_1, typeof(string)),
				new DataColumn(SAP_Credit_Debit_Properties.field_2, typeof(string)),
				new DataColumn(SAP_Credit_Debit_Properties.field_3, typeof(string)),
				new DataColumn(SAP_Credit_Debit_Properties.message_id, typeof(string)),
				new DataColumn(SAP_Credit_Debit_Properties.status, typeof(string)),
				new DataColumn(SAP_Credit_Debit_Properties.last_updated_date, typeof(DateTime)),
			});
			foreach (CreditDebit e in list)
			{
				DateTime DtUpd;
				// A failed parse leaves DateTime.MinValue in the row.
				DateTime.TryParseExact(e.LastUpdatedDate, new string[] { Common.Common.FullDateDB }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DtUpd);

				// Values follow the column order above one for one.
				dt.Rows.Add(e.DealerCode, e.DealerLimit, e.AvailCreditLimit, e.AvailPercentage, e.CrdtCtrlArea, e.AddField1, e.AddField2, e.AddField3, e.MessageId, e.Status, DtUpd);
			}
			// The integer from the single Db call is returned unchanged.
			int _RowsAffected = Db.BulkInstert2("usp_sap_credit_debit_ins_upd", dt, "@tbl_credit_debit", Common.Common.CmdTimeout);
			return _RowsAffected;
		}

		#endregion SaveCreditDebit

		#region SaveLedger

		/// <summary>
		/// Ledger lines go to Db only, with amounts kept as text and the timestamp parsed without a
		/// fallback.
		/// </summary>
		public int SaveLedger(Ledger[] list)
		{
			DataTable dt = new DataTable();
			// Eighteen columns, string except last_updated_date. amount is text, so no numeric
			// check happens in this method.
			dt.Columns.AddRange(new DataColumn[]
			{
				new DataColumn(SAP_Ledger_Data_Master_Properties.dealer_code, typeof(string)),
				new DataColumn(SAP_Ledger_Data_Master_Properties.account_code, typeof(string)),
				new DataColumn(SAP_Ledger_Data_Master_Properties.doc_type_code, typeof(string)),
				new DataColumn(SAP_Ledger_Data_Master_Properties.doc_no, typeof(string)),
				new DataColumn(SAP_Ledger_Data_Master_Properties.doc_date, typeof(string)),
				new DataColumn(SAP_Ledger_Data_Master_Properties.posting_date, typeof(string)),
				new DataColumn(SAP_Ledger_Data_Master_Properties.amount, typeof(string)),
				new DataColumn(SAP_Ledger_Data_Master_Properties.buss_type_code, typeof(string)),
				new DataColumn(SAP_Ledger_Data_Master_Properties.narration, typeof(string)),
				new DataColumn(SAP_Ledger_Data_Master_Properties.line_item_no, typeof(string)),
				new DataColumn(SAP_Ledger_Data_Master_Properties.crdt_ctrl_area, typeof(string)),
				new DataColumn(SAP_Ledger_Data_Master_Properties.assignment, typeof(string)),
				new DataColumn(SAP_Ledger_Data_Master_Properties.field_1, typeof(string)),
				new DataColumn(SAP_Ledger_Data_Master_Properties.field_2, typeof(string)),
				new DataColumn(SAP_Ledger_Data_Master_Properties.field_3, typeof(string)),
				new DataColumn(SAP_Ledger_Data_Master_Properties.message_id, typeof(string)),
				new DataColumn(SAP_Ledger_Data_Master_Properties.status, typeof(string)),
				new DataColumn(SAP_Ledger_Data_Master_Properties.last_updated_date, typeof(DateTime)),
			});
			foreach (Ledger e in list)
			{
				DateTime DtUpd;
				// Null or mismatched LastUpdatedDate text is stored as DateTime.MinValue.
				DateTime.TryParseExact(e.LastUpdatedDate, new string[] { Common.Common.FullDateDB }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DtUpd);

				// Eighteen values matching the column order above.
				dt.Rows.Add(e.DealerCode, e.AccountCode, e.DocTypeCode, e.DocNo, e.DocDate, e.PostingDate, e.Amount, e.BussTypeCode, e.Narration, e.LineItemNo, e.CrdtCtrlArea, e.Assignment, e.AddField1, e.AddField2, e.AddField3, e.MessageId, e.Status, DtUpd);
			}
			// The count comes straight from the Db call. A null list throws at the foreach before
			// this point, while an empty one sends a zero-row table.
			int _RowsAffected = Db.BulkInstert2("usp_sap_ledger_ins_upd", dt, "@tbl_ledger", Common.Common.CmdTimeout);
			return _RowsAffected;
		}

		#endregion SaveLedger

		#endregion Public Functions
	}
}
