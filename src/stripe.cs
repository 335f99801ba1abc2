/*
 * Runs Stripe billing steps through two back ends. Utility.callCalnetecAPI returns a JSON string
 * that is deserialized into calnetecResponse, while CylaNexAPI.callPHAPI returns a response object
 * directly. Most methods check the response's Result flag and turn a failure into "", null or
 * false rather than throwing. The methods share no state and can be called in any order.
 */
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using SpecialOrders_Calnetec.ViewModels;
using SpecialOrders_Calnetec.Models.Requests;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using static SpecialOrders_Calnetec.Models.PHAPI;

namespace SpecialOrders_Calnetec {
	class stripe {
		/// <summary>
		/// Calls the Calnetec back end with no customer ID, and returns an empty string when Result
		/// is false.
		/// </summary>
		public static string getInitialStripeURL() {
			var result = Utility.callCalnetecAPI(Method.Get, APICalls.Stripe_Calnetec.NewBillingSession, "", "", "", true, true, "");
			var response = JsonConvert.DeserializeObject<calnetecResponse>(result);
			if (response.Result) {
				return response.stripeInfo.url;
			}
			return "";
		}

		public static string getStripeURL(string stripeCusID) {
			var body = new ChemistProfile_NewStripeBillingSession();
			body.stripeCusID = stripeCusID;

			// Unlike getInitialStripeURL, this sends the customer ID in a POST body to the PH API
			// endpoint.
			var res = CylaNexAPI.callPHAPI(Method.Post, APICalls.Stripe_PHAPI.NewBillingSession, "", body, "", "", false);
			if (res.Result) {
				return res.stripeInfo.url;
			}
			return "";
		}

		public static bool checkPaymentMethod() {
			var result = Utility.callCalnetecAPI(Method.Get, APICalls.Stripe_Calnetec.GetCustomerInfo, "", "", "", true, true, "");

			// Reads hasPayMethod directly from the deserialized response without consulting
			// Result.
			return JsonConvert.DeserializeObject<calnetecResponse>(result).stripeInfo.hasPayMethod;
		}

		public static StripeSubscription createStripeSubscription(StripePlanViewModel plan, string stripeCusID, string stripeCouponID="") {
			var body = new ChemistProfile_NewStripeSubscription();
			string API;
			// Only the exact string "month" selects the plain endpoint. Any other interval, such
			// as "year", uses the coupon endpoint and sends stripeCouponID, which is "" when the
			// caller passes none.
			if (plan.interval == "month") {
				API = APICalls.Stripe_PHAPI.NewSubscription;
				body.stripeCusID = stripeCusID;
				body.plan = plan.planID;
			}
			else {
				API = APICalls.Stripe_PHAPI.NewSubscriptionWithCoupon;
				body.stripeCusID = stripeCusID;
				body.plan = plan.planID;
				body.coupon = stripeCouponID;
			}

			var res = CylaNexAPI.callPHAPI(Method.Post, API, "", body, "", "", false);
			if (res.Result) {
				return res.stripeInfo.StripeSubscription;
			}
			return null;
		}

		public static bool createStripeSubInCalnetec(string planID, string coupon) {
			var body = new ChemistProfile_NewStripeSubscription();
			string API;
			// Here the endpoint depends on the coupon rather than the plan interval: a null or ""
			// coupon selects the plain endpoint.
			if (string.IsNullOrEmpty(coupon)) {
				API = APICalls.Stripe_Calnetec.NewSubscription;
				body.plan = planID;
			}
			else {
				API = APICalls.Stripe_Calnetec.NewSubscriptionWithCoupon;
				body.plan = planID;
				body.coupon = coupon;
			}
			var strBody = JsonConvert.SerializeObject(body);
			var result = Utility.callCalnetecAPI(Method.Post, API, "", strBody, "", true, true, "");

			if (JsonConvert.DeserializeObject<calnetecResponse>(result).Result) {
				return true;
			}
			return false;
		}

		public static string createStripeCus(ChemistViewModel chemist) {
			// The body is built by mapping the chemist view model, and the new Stripe customer id
			// is returned, or "" when Result is false.
			var body = Automapper.Map<ChemistProfile_NewStripeCustomer>(chemist);
			var res = CylaNexAPI.callPHAPI(Method.Post, APICalls.Stripe_PHAPI.NewCustomer, "", body, "", "", false);

			if (res.Result) {
				return res.stripeInfo.id;
			}
			return "";
		}

		public static StripeCoupon checkCouponExists(string couponName) {
			// A null or empty coupon name returns null without calling the API.
			if (string.IsNullOrEmpty(couponName)) { return null; }
			var res = CylaNexAPI.callPHAPI(RestSharp.Method.Get, APICalls.Stripe_PHAPI.CheckCouponV215, couponName, null, "", "", false);
			if (res.Result) {
				return res.StripeCoupon;
			}
			return null;
		}

		public static List<StripePlanViewModel> getStripePlans() {
			try {
				// Any exception, including one from a null response or stripeInfo, is logged and
				// yields null, so callers must handle null as well as an empty list.
				var data = CylaNexAPI.callPHAPI(RestSharp.Method.Get, APICalls.Stripe_PHAPI.GetPlans, "", null, "", "", false).stripeInfo.plans;
				return Automapper.Map<List<StripePlanViewModel>>(data);
			} catch (Exception ex) {
				Utility.LogFile(ex.Message, "", "Getting Stripe Plans", Utility.LineNumber(ex), "orderMaster", true, true);
				return null;
			}
		}
	}
}
