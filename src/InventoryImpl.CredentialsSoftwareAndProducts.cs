/*
 * Implements the inventory component's service methods and the credentials they run under.
 * Component credentials come from signing in once under the component's own name and are then
 * reused. Client credentials live in a map keyed by thread id and guarded by ContextMapLock, so a
 * thread must set its credentials before any code reads them and remove them when it is done. The
 * service methods do no work of their own: each forwards the caller's session and arguments to one
 * DAO singleton and returns its result, so transactions, locking and commit all stay with the
 * session the caller opened.
 */
using System;
using System.Collections.Generic;
using System.Text;

using BrariVan.Framework.ErrorHandling;
using BrariVan.Framework.Component;
using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;
using BrariVan.Core.Security;
using BrariVan.Core.DataAccess;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.BOM.Common;
using BrariVan.Core.DAO;
using BrariVan.Core.DAO.Inventory;
using BrariVan.Core.DAO.Common;

using BrariVan.Utility.Common;

using BrariVan.Core.BOM.SoftwareLicensing;
using BrariVan.Core.BOM.Configuration;
using BrariVan.Core.DAO.SoftwareLicensing;
using BrariVan.Core.DAO.Barcode;
using BrariVan.Core.DAO.Configuration;
using BrariVan.Core.BOM.Barcode;


using System.Runtime.CompilerServices;
using System.Diagnostics;
namespace BrariVan.Business.Inventory.InventoryImpl {
  internal sealed partial class InventoryImpl : Inventory, IServiceImpl, IFrameworkComponent {
    /// <summary>
    /// DebuggerNonUserCode makes the debugger step over these helpers.
    /// </summary>
    [DebuggerNonUserCode]
    internal SecurityCredentials GetComponentCredentials(){
      // After the first successful call the same credentials object is returned every time, and
      // Authenticate is not called again.
      if(_generatedComponentCredentials != null){
        // The cached object itself is returned, so every caller shares the same credentials
        // instance.
        return _generatedComponentCredentials;
      }
      // The component signs in under its own name, never a client's.
      ComponentName myName = CreateComponentName();       
      // The Security instance is disposed right after Authenticate returns; only the credentials
      // it produced are kept.
      using (Security security = SecurityFactory.GetInstance()){
        // If Authenticate throws, nothing is cached, so the next call tries again.
        _generatedComponentCredentials = (SecurityCredentials) security.Authenticate(myName);     
      }
      return _generatedComponentCredentials;
    }
    [DebuggerNonUserCode]
    internal SecurityCredentials GetClientCredentialsFromContext(){
      // The map is shared by all threads, so every read and write of it takes ContextMapLock; the
      // entry used is the one for the calling thread's id.
      lock(ContextMapLock){
        // An entry stays until RemoveClientCredentialsFromContext runs on the same thread, so each
        // set must be paired with a remove on that thread.
        int tid = SystemUtility.CurrentThreadId;
        // ContainsKey and the indexer both run under the lock, so the entry cannot disappear
        // between the check and the read.
        if(ThreadingContextMap.ContainsKey(tid)){
          return ThreadingContextMap[tid];
        }
        else {
          // A thread that never called SetClientCredentialsInContext, or already called
          // RemoveClientCredentialsFromContext, gets this exception rather than null or another
          // thread's credentials.
          throw new CredentialsNotInContextException(CredentialsErrorCode.NoCredentialsInContext);              
        }  
      }
      
    }
    [DebuggerNonUserCode]
    internal void SetClientCredentialsInContext(SecurityCredentials credentials){
      // This is the same lock the readers take, so no reader ever sees the map in the middle of a
      // change.
      lock(ContextMapLock){
        int tid = SystemUtility.CurrentThreadId;
        // A second call on the same thread replaces the earlier credentials; each thread holds at
        // most one entry.
        if(ThreadingContextMap.ContainsKey(tid)){
          ThreadingContextMap.Remove(tid);
        }
        // Because the key is the thread id, credentials set on one thread are never returned on
        // another.
        ThreadingContextMap[tid] = credentials;        
      }
    }
    [DebuggerNonUserCode]
    internal void RemoveClientCredentialsFromContext(){
     lock(ContextMapLock){
      // Calling this when the thread has no entry does nothing, so it can run in cleanup paths
      // without checking first.
      int tid = SystemUtility.CurrentThreadId;
      if(ThreadingContextMap.ContainsKey(tid)){
         ThreadingContextMap.Remove(tid);
      }
    }
  }
	
	
    /// <summary>
    /// Every public method below follows the same shape: call one DAO singleton with the caller's
    /// session, rethrow framework errors, and wrap everything else in InventoryException.
    /// </summary>
    public override InstalledSoftware GetInstalledSoftware(DBSession session, Object id) {
      // The try holds only the DAO call, so every failure these wrappers deal with comes from the
      // DAO or the session.
      try {
        // The id is passed on untyped; which key types are accepted is up to the DAO.
        return InstalledSoftwareDAO.Instance().Retrieve(session, id);
      } catch (BaseException ex){
        // A bare throw keeps the original stack trace. BaseException must be caught before
        // Exception, or the code does not compile.
        throw;
      } catch (Exception ex){
        // Any other error is wrapped so callers only have to handle BaseException-derived types;
        // the original stays reachable as the inner exception.
        throw new InventoryException(ex);
      }
    }

    /// <summary>
    /// Returns nothing: success means only that no exception came out, and nothing here commits the
    /// write.
    /// </summary>
    public override void PersistInstalledSoftware(DBSession session, InstalledSoftware o) {
      try {
        InstalledSoftwareDAO.Instance().Persist(session, o);    
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }   
    }



    /// <summary>
    /// A null item is passed on as it is; what happens next is up to ItemDAO.
    /// </summary>
    public override void PersistItem(DBSession session, Item o) {
      try {
        ItemDAO.Instance().Persist(session, o);    
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }   
    }




    /// <summary>
    /// The result is whatever ItemDAO.Retrieve gives for the key, returned without change.
    /// </summary>
    public override Item GetItem(DBSession session, Object id) {
      try {
        return ItemDAO.Instance().Retrieve(session, id);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }


     /// <summary>
     /// The serial number is neither trimmed nor changed here, so the matching rules are those of
     /// FindBySerialNumber.
     /// </summary>
     public override ItemCollection FindItemsBySerialNumber(DBSession session, string serialNumber) {
      try {
        return ItemDAO.Instance().FindBySerialNumber(session, serialNumber);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }










    /// <summary>
    /// Update and Persist are separate DAO calls, and the caller picks the one a change needs.
    /// </summary>
    public override void UpdateProduct(DBSession session, Product o) {
      try {
        ProductDAO.Instance().Update(session, o);    
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }   
    }



    /// <summary>
    /// Saves through Persist on the same ProductDAO singleton that Update uses.
    /// </summary>
    public override void PersistProduct(DBSession session, Product o) {
      try {
        ProductDAO.Instance().Persist(session, o);    
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }   
    }



    /// <summary>
    /// Deletes by passing the whole product object rather than an id.
    /// </summary>
    public override void DeleteProduct(DBSession session, Product o) {
      try {
        ProductDAO.Instance().Delete(session, o);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }


    }


    /// <summary>
    /// A lookup by key: the id goes to Retrieve as given.
    /// </summary>
    public override Product GetProduct(DBSession session, Object id) {
      try {
        return ProductDAO.Instance().Retrieve(session, id);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }

    /// <summary>
    /// This overload finds a product by its description and type name instead of by key.
    /// </summary>
    public override Product GetProduct(DBSession session, string productDescription, string productType) {
      // Both strings go to ProductDAO.Get unchanged, in this order: description, then type.
      try {
        return ProductDAO.Instance().Get(session, productDescription, productType);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }




    /// <summary>
    /// Full Product objects for every product; GetAllProductInfos gives the summary form instead.
    /// </summary>
    public override ProductCollection GetAllProducts(DBSession session) {
      try {
        return ProductDAO.Instance().GetAll(session);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }


    /// <summary>
    /// Unlike FindProductTypesByName, this returns full objects, not summaries.
    /// </summary>
    public override ProductCollection FindProductsByName(DBSession session, string productName) {
      try {
        return ProductDAO.Instance().FindByName(session, productName);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }


    /// <summary>
    /// The summaries come from ProductDAO.GetAllInfos, the same DAO that serves the full products.
    /// </summary>
    public override ProductInfoCollection GetAllProductInfos(DBSession session) {
      try {
        return ProductDAO.Instance().GetAllInfos(session);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }

    /// <summary>
    /// Turns a ProductInfo summary into a full Product through the DAO, using the same session.
    /// </summary>
    public override Product Convert(DBSession session, ProductInfo info) {
      try {
        return ProductDAO.Instance().Convert(session, info);    
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      } 
    }

    /// <summary>
    /// Returns only the summary form of the product, not the full object.
    /// </summary>
    public override ProductInfo GetProductInfo(DBSession session, Object id) {
      try {
        return ProductDAO.Instance().RetrieveInfo(session, id);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }








    /// <summary>
    /// Summary records for every product type, from ProductTypeDAO.GetAllInfos.
    /// </summary>
    public override ProductTypeInfoCollection GetAllProductTypeInfos(DBSession session) {
      try {
        return ProductTypeDAO.Instance().GetAllInfos(session);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }
    
    

    /// <summary>
    /// Turns a ProductTypeInfo summary into a full ProductType through the DAO.
    /// </summary>
    public override ProductType Convert(DBSession session, ProductTypeInfo info) {
      try {
        return ProductTypeDAO.Instance().Convert(session, info);    
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      } 
    }




    /// <summary>
    /// Unlike PersistProductType, this returns the value the DAO hands back from Create.
    /// </summary>
    public override object CreateProductType(DBSession session, ProductType o) {
      try {
        return ProductTypeDAO.Instance().Create(session, o);    
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }   
    }



    /// <summary>
    /// Create, Persist and Update each call a different ProductTypeDAO method, and callers choose
    /// the one they need.
    /// </summary>
    public override void PersistProductType(DBSession session, ProductType o) {
      try {
        ProductTypeDAO.Instance().Persist(session, o);    
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }   
    }



    /// <summary>
    /// The type object goes to ProductTypeDAO.Update unchanged.
    /// </summary>
    public override void UpdateProductType(DBSession session, ProductType o) {
      try {
        ProductTypeDAO.Instance().Update(session, o);    
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }   
    }



    /// <summary>
    /// Like DeleteProduct, this takes the object rather than an id.
    /// </summary>
    public override void DeleteProductType(DBSession session, ProductType o) {
      try {
        ProductTypeDAO.Instance().Delete(session, o);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }


    }

    /// <summary>
    /// Three single lookups follow: the full type by id, the summary by id, and the full type by
    /// name.
    /// </summary>
    public override ProductType GetProductType(DBSession session, Object id) {
      try {
        return ProductTypeDAO.Instance().Retrieve(session, id);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }
    
    /// <summary>
    /// Gives the summary form for the key, from RetrieveInfo.
    /// </summary>
    public override ProductTypeInfo GetProductTypeInfo(DBSession session, Object id) {
      try {
        return ProductTypeDAO.Instance().RetrieveInfo(session, id);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }




    /// <summary>
    /// The name goes to ProductTypeDAO.Get unchanged.
    /// </summary>
    public override ProductType GetProductType(DBSession session, string name) {
      try {
        return ProductTypeDAO.Instance().Get(session, name);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }




    /// <summary>
    /// Every product type, as full objects.
    /// </summary>
    public override ProductTypeCollection GetAllProductTypes(DBSession session) {
      try {
        return ProductTypeDAO.Instance().GetAll(session);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }



    /// <summary>
    /// The result holds summary records, not full ProductType objects, even though the search is by
    /// name.
    /// </summary>
    public override ProductTypeInfoCollection FindProductTypesByName(DBSession session, string productName) {
      try {
        return ProductTypeDAO.Instance().FindByName(session, productName);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }

    /// <summary>
    /// Both the id and the description are passed on to the DAO as they are; how they narrow the
    /// search is up to the DAO.
    /// </summary>
    public override AssetPropertyDefinitionCollection FindPropertyDefinitions(DBSession session, int id, string description) {
      try{
          return AssetPropertyDefinitionDAO.Instance().FindPropertyDefinitions(session, id, description);
      } catch (BaseException ex) {
          throw;
      } catch (Exception ex) {
          throw new InventoryException(ex);
      }
    }

    /// <summary>
    /// systemAssetTypeId goes to the DAO as given; no range check is made here.
    /// </summary>
    public override AssetComponentDefinitionCollection FindComponentsByAssetType(DBSession session, int systemAssetTypeId) {
      try {
          return AssetComponentDefinitionDAO.Instance().FindComponentsByAssetType(session, systemAssetTypeId);
      } catch (BaseException ex) {
          throw;
      } catch (Exception ex) {
          throw new InventoryException(ex);
      }
    }

    /// <summary>
    /// The audit type list comes straight from AuditTypeDAO.GetAll.
    /// </summary>
    public override AuditTypeCollection GetAllAuditTypes(DBSession session) {
      try {
        return AuditTypeDAO.Instance().GetAll(session);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }
    
    /// <summary>
    /// SoftwareTypeDAO returns Id and Name pairs, ordered by name and then by id.
    /// </summary>
    public override SoftwareTypeCollection GetAllSoftwareTypes(DBSession session) {
      try {
        return SoftwareTypeDAO.Instance().GetAll(session);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }
    
    /// <summary>
    /// Ordered the same way as software types: by name, then by SoftwareStatusTypeId.
    /// </summary>
    public override SoftwareStatusTypeCollection GetAllSoftwareStatusTypes(DBSession session) {
      try {
        return SoftwareStatusTypeDAO.Instance().GetAll(session);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }

    /// <summary>
    /// New, matched and ignored scanned devices each come from their own DAO call, not from one
    /// call with a filter.
    /// </summary>
    public override ScannedDeviceCollection GetNewScannedDevice(DBSession session) {
      try {
        return ScannedDeviceDAO.Instance().GetNew(session);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }

    /// <summary>
    /// The matched list, from ScannedDeviceDAO.GetMatched.
    /// </summary>
    public override ScannedDeviceCollection GetMatchedScannedDevice(DBSession session) {
      try {
        return ScannedDeviceDAO.Instance().GetMatched(session);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }

    /// <summary>
    /// The ignored list, from ScannedDeviceDAO.GetIgnored.
    /// </summary>
    public override ScannedDeviceCollection GetIgnoredScannedDevice(DBSession session) {
      try {
        return ScannedDeviceDAO.Instance().GetIgnored(session);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }

    /// <summary>
    /// A single scanned device by key, through Retrieve.
    /// </summary>
    public override ScannedDevice GetScannedDevice(DBSession session, Object id) {
      try {
        return ScannedDeviceDAO.Instance().Retrieve(session, id);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }

    /// <summary>
    /// All images in one collection; no filter is applied here.
    /// </summary>
    public override ImageCollection GetAllImages(DBSession session) {
      try {
        return ImageDAO.Instance().GetAll(session);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }

    /// <summary>
    /// Saves the image through ImageDAO.Persist on the caller's session.
    /// </summary>
    public override void PersistImage(DBSession session, Image o) {
      try {
        ImageDAO.Instance().Persist(session, o);    
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }

    /// <summary>
    /// A tag link by its own key, through Retrieve.
    /// </summary>
    public override AssetTagLink GetAssetTagLink(DBSession session, Object id) {
      try {
        return AssetTagLinkDAO.Instance().Retrieve(session, id);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }

    /// <summary>
    /// Looks up the tag link by capture log id instead of by its own key.
    /// </summary>
    public override AssetTagLink GetByCaptureLogId(DBSession session, int captureLogId) {
      try {
        return AssetTagLinkDAO.Instance().GetByCaptureLogId(session, captureLogId);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }

    /// <summary>
    /// Titles are looked up through the associated-file DAO, keyed by file id.
    /// </summary>
    public override SoftwareTitleCollection FindTitlesForFile(DBSession session, int fileId){
      try{
        return AssociatedFileDAO.Instance().FindTitles(session, fileId);
      } catch (BaseException ex){
          throw;
      } catch (Exception ex){
          throw new InventoryException(ex);
      }
    }

    /// <summary>
    /// Titles are looked up through the associated-program DAO, keyed by program id.
    /// </summary>
    public override SoftwareTitleCollection FindTitlesForProgram(DBSession session, int programId){
      try{
        return AssociatedProgramDAO.Instance().FindTitles(session, programId);
      } catch (BaseException ex){
          throw;
      } catch (Exception ex){
          throw new InventoryException(ex);
      }
    }



    /// <summary>
    /// Each data-type getter below reads one fixed configuration data type through the session;
    /// none takes a key.
    /// </summary>
    public override ConfigurationDataType GetVarCharDataType(DBSession session){
      try{
        return ConfigurationDataTypeDAO.Instance().GetVarCharDataType(session);
      } catch (BaseException ex){
          throw;
      } catch (Exception ex){
          throw new InventoryException(ex);
      }    
    }

    /// <summary>
    /// The int, float, date, date-time and text getters below each call the
    /// ConfigurationDataTypeDAO method of the same name.
    /// </summary>
    public override ConfigurationDataType GetIntDataType(DBSession session){
      try{
        return ConfigurationDataTypeDAO.Instance().GetIntDataType(session);
      } catch (BaseException ex){
          throw;
      } catch (Exception ex){
          throw new InventoryException(ex);
      }    
    }     

    public override ConfigurationDataType GetFloatDataType(DBSession session){
      try{
        return ConfigurationDataTypeDAO.Instance().GetFloatDataType(session);
      } catch (BaseException ex){
          throw;
      } catch (Exception ex){
          throw new InventoryException(ex);
      }    
    }     
    public override ConfigurationDataType GetDateDataType(DBSession session){
      try{
        return ConfigurationDataTypeDAO.Instance().GetDateDataType(session);
      } catch (BaseException ex){
          throw;
      } catch (Exception ex){
          throw new InventoryException(ex);
      }    
    }     

     /// <summary>
     /// Date-time has its own getter, separate from the date getter.
     /// </summary>
     public override ConfigurationDataType GetDateTimeDataType(DBSession session){
      try{
        return ConfigurationDataTypeDAO.Instance().GetDateTimeDataType(session);
      } catch (BaseException ex){
          throw;
      } catch (Exception ex){
          throw new InventoryException(ex);
      }    
    }     

    public override ConfigurationDataType GetTextDataType(DBSession session){
      try{
        return ConfigurationDataTypeDAO.Instance().GetTextDataType(session);
      } catch (BaseException ex){
          throw;
      } catch (Exception ex){
          throw new InventoryException(ex);
      }    
    }     


    

    







    /// <summary>
    /// Application service versions and installations each have persist, delete, get-by-key and
    /// get-all wrappers over their own DAO.
    /// </summary>
    public override void PersistApplicationServiceVersion(DBSession session, ApplicationServiceVersion o) {
      try {
        ApplicationServiceVersionDAO.Instance().Persist(session, o);    
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }   
    }


    /// <summary>
    /// Delete takes the version object itself, not an id.
    /// </summary>
    public override void DeleteApplicationServiceVersion(DBSession session, ApplicationServiceVersion o) {
      try {
        ApplicationServiceVersionDAO.Instance().Delete(session, o);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }


    }

    /// <summary>
    /// A version by key, through Retrieve.
    /// </summary>
    public override ApplicationServiceVersion GetApplicationServiceVersion(DBSession session, Object id) {
      try {
        return ApplicationServiceVersionDAO.Instance().Retrieve(session, id);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }




    /// <summary>
    /// Every version, from ApplicationServiceVersionDAO.GetAll.
    /// </summary>
    public override ApplicationServiceVersionCollection GetAllApplicationServiceVersions(DBSession session) {
      try {
        return ApplicationServiceVersionDAO.Instance().GetAll(session);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }

    /// <summary>
    /// Installations are saved through their own DAO, not through the version DAO.
    /// </summary>
    public override void PersistApplicationServiceInstallation(DBSession session, ApplicationServiceInstallation o) {
      try {
        ApplicationServiceInstallationDAO.Instance().Persist(session, o);    
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }   
    }


    /// <summary>
    /// Delete takes the installation object itself, not an id.
    /// </summary>
    public override void DeleteApplicationServiceInstallation(DBSession session, ApplicationServiceInstallation o) {
      try {
        ApplicationServiceInstallationDAO.Instance().Delete(session, o);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }


    }

    /// <summary>
    /// An installation by key, through Retrieve.
    /// </summary>
    public override ApplicationServiceInstallation GetApplicationServiceInstallation(DBSession session, Object id) {
      try {
        return ApplicationServiceInstallationDAO.Instance().Retrieve(session, id);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }




    /// <summary>
    /// Every installation, with no asset filter, from GetAll.
    /// </summary>
    public override ApplicationServiceInstallationCollection GetAllApplicationServiceInstallations(DBSession session) {
      try {
        return ApplicationServiceInstallationDAO.Instance().GetAll(session);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }

    /// <summary>
    /// This overload limits the installations to one asset through GetAllByAssetId; the other
    /// overload returns all of them.
    /// </summary>
    public override ApplicationServiceInstallationCollection GetAllApplicationServiceInstallations(DBSession session, int assetId) {
      try {
        return ApplicationServiceInstallationDAO.Instance().GetAllByAssetId(session, assetId);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }

    /// <summary>
    /// An asset permission by key, through AssetPermissionDAO.Retrieve.
    /// </summary>
    public override AssetPermission GetAssetPermission(DBSession session, Object id) {
      try {
        return AssetPermissionDAO.Instance().Retrieve(session, id);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }
    
    
    
    

    /// <summary>
    /// The count record for the given key, from InstalledFileCountDAO.
    /// </summary>
    public override InstalledFileCount GetInstalledFileCount(DBSession session, Object id) {
      try {
        return InstalledFileCountDAO.Instance().Retrieve(session, id);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }

    /// <summary>
    /// Same as the file count, but for installed software and through its own DAO.
    /// </summary>
    public override InstalledSoftwareCount GetInstalledSoftwareCount(DBSession session, Object id) {
      try {
        return InstalledSoftwareCountDAO.Instance().Retrieve(session, id);
      } catch (BaseException ex){
        throw;
      } catch (Exception ex){
        throw new InventoryException(ex);
      }
    }

  }
}
