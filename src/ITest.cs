/*
 * Declares create, read, update and delete operations over TestObj records, each record addressed
 * by uid as a path segment under TestObjs. Reads return GetTestObj, while inserts and updates take
 * PostTestObj and PutTestObj.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;

namespace QUASAREN.Platform
{
	[ServiceContract]
	public interface ITest
	{
		[OperationContract]
		[WebGet(UriTemplate = "TestObjs")]
		[Description("Returns a collection of TestObjs")]
		IEnumerable<GetTestObj> GetTestObjects();

		[OperationContract]
		[WebGet(UriTemplate = "TestObjs/{uid}")]
		[Description("Returns a collection of TestObjs")]
		GetTestObj GetTestObject(string uid);

		/// <summary>
		/// The body binds to o, and the int returned is the only result of the insert.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "TestObjs")]
		[Description("Inserts a new TestObj.")]
		int InsertTestObj(PostTestObj o);

		/// <summary>
		/// uid comes from the path and o from the request body.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "PUT", UriTemplate = "TestObjs/{uid}")]
		[Description("Updates an existing TestObj.")]
		void UpdateTestObj(string uid, PutTestObj o);

		[OperationContract]
		[WebInvoke(Method = "DELETE", UriTemplate = "TestObjs/{uid}")]
		[Description("Deletes an existing Group.")]
		void DeleteTestObj(string uid);


	}
}
