using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;
using SOCUserInterface.ViewModel.Common;
using SOCUserInterface.ViewModel.Premium;
using SOCUserInterface.ViewModel.Quantum;
using SOCUtility;
using System;

namespace SOCUserInterface.ViewModel
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// <para>
    /// Use the <strong>mvvminpc</strong> snippet to add ViewModels
    /// to this locator.
    /// </para>
    /// <para>
    /// In Silverlight and WPF, place the ViewModelLocatorTemplate in the App.xaml resources:
    /// </para>
    /// <code>
    /// &lt;Application.Resources&gt;
    ///     &lt;vm:ViewModelLocatorTemplate xmlns:vm="clr-namespace:SOCUserInterface.ViewModel" x:Key="Locator" /&gt;
    /// &lt;/Application.Resources&gt;
    /// </code>
    /// <para>
    /// Then use:
    /// </para>
    /// <code>
    /// DataContext="{Binding Source={StaticResource Locator}, Path=ViewModelName}"
    /// </code>
    /// <para>
    /// You can also use Blend to do all this with the tool's support.
    /// </para>
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Initializes a new instance of the ViewModelLocator class.
        /// </summary>
        public ViewModelLocator()
        {
            // Points ServiceLocator.Current at the shared SimpleIoc container. Every property
            // below resolves through it, so this must run before any of them is read. The locator
            // must therefore be constructed before the first binding that uses it.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            // Register only records the type. The instance is built on the first GetInstance call,
            // and that same object is returned on every later read. Each property therefore hands
            // out one shared view model per type, not a fresh one per view. Constructing a second
            // locator repeats these registrations on the same static container.
            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<ConverterHostViewModel>();
            SimpleIoc.Default.Register<ReportIdCardViewModel>();
            SimpleIoc.Default.Register<ReportIDCardContentViewModel>();
            SimpleIoc.Default.Register<DialogFrameViewModel>();
            SimpleIoc.Default.Register<SaveDialogViewModel>();
            SimpleIoc.Default.Register<ProgressIndicatorDialogViewModel>();
            SimpleIoc.Default.Register<ProgressIndicatorContentViewModel>();
            // Passing true builds this view model now, while the locator is being constructed,
            // instead of on first read. Any exception from its constructor therefore surfaces
            // here. If that constructor takes other registered types, they must already be
            // registered above this line.
            SimpleIoc.Default.Register<PreparationPhaseFrameViewModel>(true);
            SimpleIoc.Default.Register<AdjustVariableSizeContentViewModel>();
            SimpleIoc.Default.Register<AdjustVariableSizeViewModel>();
            SimpleIoc.Default.Register<RioToEioDropSelectionViewModel>();
            SimpleIoc.Default.Register<RioToEioDropSelectionContentViewModel>();
            SimpleIoc.Default.Register<QuantumHardwareConfigurationViewModel>();
            SimpleIoc.Default.Register<QuantumHardwareConfigurationContentViewModel>();
            SimpleIoc.Default.Register<PremiumHardwareConfigurationViewModel>();
            SimpleIoc.Default.Register<PremiumHardwareConfigurationContentViewModel>();
        }

        /// <summary>
        /// Gets the Main property.
        /// </summary>
        public MainViewModel Main => ServiceLocator.Current.GetInstance<MainViewModel>();

        /// <summary>
        /// Gets the Converter property.
        /// </summary>
        public ConverterHostViewModel Converter => ServiceLocator.Current.GetInstance<ConverterHostViewModel>();

        /// <summary>
        /// Gets the ReportID property.
        /// </summary>
        public ReportIdCardViewModel ReportID => ServiceLocator.Current.GetInstance<ReportIdCardViewModel>();

        /// <summary>
        /// Gets the ReportId Content property.
        /// </summary>
        public ReportIDCardContentViewModel ReportIDContent => ServiceLocator.Current.GetInstance<ReportIDCardContentViewModel>();

        /// <summary>
        /// Gets the AdjustVariableSize property.
        /// </summary>
        public AdjustVariableSizeViewModel AdjustVariableSize => ServiceLocator.Current.GetInstance<AdjustVariableSizeViewModel>();
              
        /// <summary>
        /// Gets the AdjustVariableSizeContent property.
        /// </summary>
        public AdjustVariableSizeContentViewModel AdjustVariableSizeContent => ServiceLocator.Current.GetInstance<AdjustVariableSizeContentViewModel>();

        /// <summary>
        /// Gets the DialogViewModel property.
        /// </summary>
        public DialogFrameViewModel DialogViewModel => ServiceLocator.Current.GetInstance<DialogFrameViewModel>();

        /// <summary>
        /// Gets the InProgress property.
        /// </summary>
        public SaveDialogViewModel InProgress => ServiceLocator.Current.GetInstance<SaveDialogViewModel>();
        
        /// <summary>
        /// Gets the ProgressIndicator property.
        /// </summary>
        public ProgressIndicatorDialogViewModel ProgressIndicator => ServiceLocator.Current.GetInstance<ProgressIndicatorDialogViewModel>();

        /// <summary>
        /// Gets the ProgressIndicatorContentView property.
        /// </summary>
        public ProgressIndicatorContentViewModel ProgressIndicatorContentView => ServiceLocator.Current.GetInstance<ProgressIndicatorContentViewModel>();

        /// <summary>
        /// Gets the PreparationPhaseViewModel property.
        /// </summary>
        public PreparationPhaseFrameViewModel PreparationPhaseViewModel => ServiceLocator.Current.GetInstance<PreparationPhaseFrameViewModel>();
               
        /// <summary>
        /// Gets the Rio To Eio Drop Selection property.
        /// </summary>
        public RioToEioDropSelectionViewModel RioToEioDropSelection
        {
            get
            {
                // Unlike the expression-bodied getters above, a null result is not handed back to
                // the caller. It is logged and turned into SOCConveterException.
                RioToEioDropSelectionViewModel viewModel = ServiceLocator.Current.GetInstance<RioToEioDropSelectionViewModel>();
                if (viewModel != null)
                {
                    return viewModel;
                }
                // The log entry is written before the throw. This keeps a record of the failure
                // even when the caller does not surface the exception, such as a XAML binding that
                // catches getter exceptions.
                LogManager.WriteExceptionLog("Failed to retrieve RioToEioDropSelectionViewModel instance");
                throw new SOCConveterException("Failed to retrieve RioToEioDropSelectionViewModel instance");
            }
        }

        /// <summary>
        /// Gets the Rio To Eio Drop Selection Content property.
        /// </summary>
        public RioToEioDropSelectionContentViewModel RioToEioDropSelectionContent
        {
            get
            {
                RioToEioDropSelectionContentViewModel viewModel = ServiceLocator.Current.GetInstance<RioToEioDropSelectionContentViewModel>();
                if (viewModel != null)
                {
                    return viewModel;
                }

                LogManager.WriteExceptionLog("Failed to retrieve RioToEioDropSelectionContentViewModel instance");
                throw new SOCConveterException("Failed to retrieve RioToEioDropSelectionContentViewModel instance");
            }
        }

        /// <summary>
        /// Gets the Quantum HardwareConfiguration  property.
        /// </summary>
        public QuantumHardwareConfigurationViewModel QuantumHardwareConfigurationView
        {
            get
            {
                // Same null handling as RioToEioDropSelection: logged, then thrown as
                // SOCConveterException.
                QuantumHardwareConfigurationViewModel viewModel = ServiceLocator.Current.GetInstance<QuantumHardwareConfigurationViewModel>();
                if (viewModel != null)
                {
                    return viewModel;
                }
                LogManager.WriteExceptionLog("Failed to retrieve quantumHardwareConfigurationViewModelInstance instance");
                throw new SOCConveterException("Failed to retrieve quantumHardwareConfigurationViewModelInstance instance");
            }
        }

        /// <summary>
        /// Gets the QuantumHardwareConfigurationContent property.
        /// </summary>
        public QuantumHardwareConfigurationContentViewModel QuantumHardwareConfigurationContent => ServiceLocator.Current.GetInstance<QuantumHardwareConfigurationContentViewModel>();
                             
        /// <summary>
        /// Gets the Premium HardwareConfiguration  property.
        /// </summary>
        public PremiumHardwareConfigurationViewModel PremiumHardwareConfigurationView
        {
            get
            {
                PremiumHardwareConfigurationViewModel viewModel = ServiceLocator.Current.GetInstance<PremiumHardwareConfigurationViewModel>();
                if (viewModel != null)
                {
                    return viewModel;
                }
                LogManager.WriteExceptionLog("Failed to retrieve premiumHardwareConfigurationViewModelInstance instance");
                throw new SOCConveterException("Failed to retrieve premiumHardwareConfigurationViewModelInstance instance");
            }
        }

        /// <summary>
        /// Gets the PremiumHardwareConfigurationContent property.
        /// </summary>
        public PremiumHardwareConfigurationContentViewModel PremiumHardwareConfigurationContent => ServiceLocator.Current.GetInstance<PremiumHardwareConfigurationContentViewModel>();
        
        /// <summary>
        /// Cleans up all the resources.
        /// </summary>
        public static void Cleanup()
        {
        }
    }
}
