/*
 * Holds the app's single AutoMapper configuration, built once when MapperService is first used,
 * and exposes it through MapperService.Instance.Mapper and the Automapper.Map extension. Maps run
 * both ways: API models become view models for display, and view models become the request models
 * sent to the server. There is one request model for each operation, such as insert, update,
 * delete or a status change. Properties are matched by AutoMapper's same-name convention unless a
 * ForMember says otherwise, so renaming a property on either side stops it being copied without
 * any error.
 */
using AutoMapper;
using SpecialOrders_Calnetec.ViewModels;
using SpecialOrders_Calnetec.ViewModels.Reports;
using SpecialOrders_Calnetec.ViewModels.Lists;
using SpecialOrders_Calnetec.ViewModels.Settings;
using System.Linq;
using SpecialOrders_Calnetec.ViewModels.Lists.DashboardLists;
using SpecialOrders_Calnetec.Models.Reports;

namespace SpecialOrders_Calnetec.Classes
{
    public class MapperService {
        /// <summary>
        /// The static initializer creates this once per process, so the configuration below is
        /// built a single time.
        /// </summary>
        private static readonly MapperService instance = new MapperService();
        private IMapper _mapper;

        public static MapperService Instance {
            get {
                return instance;
            }
        }

        public IMapper Mapper {
            get {
                return _mapper;
            }
        }

        /// <summary>
        /// The constructor is private so that Instance is the only way to reach the mapper.
        /// </summary>
        private MapperService() {
            InitializeMapper();
        }

        /// <summary>
        /// Every type pair passed to Map must be registered here; mapping an unregistered pair
        /// throws at runtime.
        /// </summary>
        private void InitializeMapper() {
            var mapperConfig = new MapperConfiguration(cfg =>
            {
                cfg.CreateMap<Models.Order, OrderViewModel>();
                cfg.CreateMap<Models.WaitingListOrder, WaitingListOrderViewModel>();
                cfg.CreateMap<Models.WaitingList, WaitingListOrdersViewModel>();
                // WaitingList is registered in both directions, so edits made in
                // WaitingListOrdersViewModel can be copied back into the model.
                cfg.CreateMap<WaitingListOrdersViewModel, Models.WaitingList>();
                cfg.CreateMap<Models.WaitingList, WaitingListViewModel>();
                cfg.CreateMap<WaitingListOrderViewModel, Models.WaitingListOrder>();
                cfg.CreateMap<Models.Staff, StaffViewModel>();
                cfg.CreateMap<Models.StripePlan, StripePlanViewModel>();
                cfg.CreateMap<Models.SMSTemplate, SMSTemplateViewModel>();
                cfg.CreateMap<Models.ChemistProfile, AppSettingsViewModel>();
                cfg.CreateMap<Models.Category, CategoryViewModel>();
                cfg.CreateMap<Models.SystemSettingsModels.Location, LocationViewModel>();
                cfg.CreateMap<Models.Supplier, SupplierViewModel>();
                // One view model feeds several request shapes, and the destination type chosen at
                // the call site decides which fields are sent.
                cfg.CreateMap<SpecialOrders_Calnetec.ViewModels.SupplierViewModel, Models.SupplierUpdate>();
                cfg.CreateMap<SpecialOrders_Calnetec.ViewModels.SupplierViewModel, Models.SupplierInsert>();
                cfg.CreateMap<SpecialOrders_Calnetec.ViewModels.SupplierViewModel, Models.Supplier>();
                cfg.CreateMap<SpecialOrders_Calnetec.ViewModels.SupplierViewModel, Models.SupplierUpdate>();
                cfg.CreateMap<SpecialOrders_Calnetec.ViewModels.SupplierViewModel, Models.SupplierInsert>();
                cfg.CreateMap<Models.contactLogData, ContactLogDataViewModel>();
                cfg.CreateMap<Models.SystemSettingsModels.Location, LocationViewModel>();
                cfg.CreateMap<Models.Script, ScriptViewModel>();
                cfg.CreateMap<Models.ChemistProfile, ChemistProfileViewModel>();
                cfg.CreateMap<ReportViewModel, Models.Requests.ReportRequest>();
                cfg.CreateMap<CategoryViewModel, Models.Category>();
                cfg.CreateMap<Models.WaitingListOrder, Models.Requests.NewWaitingListOrder>();
                cfg.CreateMap<StaffViewModel, Models.Staff>();
                cfg.CreateMap<StaffViewModel, Models.StaffCheck>();
                cfg.CreateMap<StaffViewModel, Models.StaffInsert>();
                cfg.CreateMap<StaffViewModel, Models.StaffUpdate>();

                cfg.CreateMap<ChemistProfileViewModel, Models.Requests.ChemistProfileDetails_Update>();
                // Each OrderViewModel target is the request model for one order action; only
                // properties whose names match on the target are copied.
                cfg.CreateMap<OrderViewModel, Models.OrderNewRequestOrdered>();
                cfg.CreateMap<OrderViewModel, Models.OrderNewRequest>();
                cfg.CreateMap<OrderViewModel, Models.OrderNewRequestOrdered_SpeedScan>();
                cfg.CreateMap<OrderViewModel, Models.OrderNewRequest_SpeedScan>();
                cfg.CreateMap<OrderViewModel, Models.Order_OverdueFixed>();
                cfg.CreateMap<OrderViewModel, Models.Order_FullUpdate>();
                cfg.CreateMap<OrderViewModel, Models.Order_Ordered>();
                cfg.CreateMap<OrderViewModel, Models.OrderNewRequest_SpeedScan>();
                cfg.CreateMap<OrderViewModel, Models.Order_Finalised>();
                cfg.CreateMap<OrderViewModel, Models.Order_Delete>();
                cfg.CreateMap<OrderViewModel, Models.Order_Undo>();
                cfg.CreateMap<OrderViewModel, Models.Order_Received>();
                cfg.CreateMap<OrderViewModel, Models.Order_Paid>();
                cfg.CreateMap<OrderViewModel, Models.Order_Ordered>();

                cfg.CreateMap<WaitingListViewModel, Models.WaitingList_Update>();
                cfg.CreateMap<WaitingListViewModel, Models.WaitingList_Insert>();
                cfg.CreateMap<Models.WaitingListOrder, Models.Requests.WaitingListOrder_Update>();
                cfg.CreateMap<ChemistViewModel, Models.Requests.ChemistProfile_NewStripeCustomer>();
                cfg.CreateMap<ChemistViewModel, Models.NewChemist>();


                cfg.CreateMap<Models.DashboardValues, DashboardValuesViewModel>();
                cfg.CreateMap<Models.WaitingList, WaitingListViewModel>();
                cfg.CreateMap<WaitingListDashboardViewModel, Models.WaitingList>();

                // Orders also map straight into the report types used for receipts and SpeedScan
                // notes.
                cfg.CreateMap<OrderViewModel, OrderReceipt>();
                cfg.CreateMap<OrderViewModel, SpeedScanNote>();

                // The order's chemOrderID is kept as the schedule's originalChemOrderID; every
                // other member still maps by name.
                cfg.CreateMap<OrderViewModel, ScheduleViewModel>().ForMember(dest => dest.originalChemOrderID, opt => opt.MapFrom(src => src.chemOrderID));
                cfg.CreateMap<ScheduleViewModel, Models.Schedule>();
                cfg.CreateMap<Models.Schedule, ScheduleViewModel>();
                cfg.CreateMap<ScheduleViewModel, Models.Requests.ScheduleDeactivate>();
                cfg.CreateMap<ScheduleViewModel, Models.Requests.ScheduleUpdate>();
                cfg.CreateMap<ScheduleViewModel, Models.Requests.ScheduleUpdateNextDate>();
                cfg.CreateMap<ScheduleViewModel, Models.Requests.ScheduleInsert>();
                cfg.CreateMap<ScheduleViewModel, OrderViewModel>();

                cfg.CreateMap<SMSTemplateViewModel, Models.Requests.SMSTemplate_Delete>();
                cfg.CreateMap<SMSTemplateViewModel, Models.Requests.SMSTemplate_Insert>();
                cfg.CreateMap<SMSTemplateViewModel, Models.Requests.SMSTemplate_Update>();
                cfg.CreateMap<WaitingListOrderViewModel, PatientAllocationListViewModel>();
                cfg.CreateMap<PatientAllocationListViewModel, Models.Requests.NewWaitingListOrder>();
                cfg.CreateMap<Models.SMSResponse, SMSResponseViewModel>();
                cfg.CreateMap<SMSResponseViewModel, Models.SMSResponse_Update>();
                cfg.CreateMap<Models.Lists.SMSSchedule, SMSScheduleViewModel>();

            });
            // CreateMapper turns the configuration into the IMapper kept for the life of the
            // process; no maps are added after this point.
            _mapper = mapperConfig.CreateMapper();
        }
    }

    /// <summary>
    /// Shortcut so callers can write Automapper.Map&lt;T&gt;(source) or source.Map&lt;T&gt;() without
    /// going through the singleton; the destination type must have a map registered from the
    /// runtime type of source.
    /// </summary>
    public static class Automapper
    {
        /// <summary>
        /// As an extension on object, this is available on every value in any file that imports
        /// this namespace.
        /// </summary>
        public static TTarget Map<TTarget>(this object source)
        {
            return MapperService.Instance.Mapper.Map<TTarget>(source);
        }
    }

}
