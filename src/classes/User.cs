/*
 * Plain data classes with no logic, filled from JSON by the deserializer through property names
 * that follow the server's field names. They hold account details, credit balances, coupons,
 * orders and the replies to coupon and account requests.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Core;
using System.Web.Script.Serialization;
using veltaRia.forms;

namespace veltaRia.classes
{
    public class CreditCoupon
    {
        public UInt16 connected { get; set; }
        public UInt32 credits_earned { get; set; }
        /// <summary>
        /// Totals are signed while the earned and used counts are unsigned, so only a total can
        /// hold a negative value.
        /// </summary>
        public Int32 credits_total { get; set; }
        public UInt32 credits_used { get; set; }
    }

    public class User
    {
        public UserInformation user { get; set; }
        public UserCredits credits { get; set; }
        public List<UserCoupon> tokens { get; set; }
        public List<UserOrder> orders { get; set; }
    }

    public class UserInformation
    {
        public String id { get; set; }
        public String email { get; set; }
        public UInt32 executions { get; set; }
    }

    public class UserCredits
    {
        /// <summary>
        /// total is signed and used is unsigned, the same split as in CreditCoupon.
        /// </summary>
        public Int32 total { get; set; }
        public UInt32 used { get; set; }
    }

    public class UserCoupon
    {
        public String id { get; set; }
        public String token { get; set; }
        public String serial_number { get; set; }
        public UInt32 credits { get; set; }
        /// <summary>
        /// Timestamps are kept as the strings the server sends and are not parsed into dates.
        /// </summary>
        public String connected_at { get; set; }
    }

    public class UserOrder
    {
        public String status { get; set; }
        /// <summary>
        /// The price is a Double and its currency a separate string, so the amount alone does not
        /// tell the currency.
        /// </summary>
        public Double price { get; set; }
        public String currency { get; set; }
        public String number { get; set; }
        public UInt32 credits { get; set; }
        public String payment_method { get; set; }
        public String date { get; set; }
    }

    public class NewUser
    {
        public UInt16 created { get; set; }
        public String email { get; set; }
        public String license { get; set; }
        public Int32 credits_purchased { get; set; }
    }
}
