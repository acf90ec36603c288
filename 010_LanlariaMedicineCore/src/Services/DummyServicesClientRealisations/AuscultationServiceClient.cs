/*
 * Client-side proxy for the auscultation service. Each method calls the JSON-RPC method whose name
 * nameof gives and hands the response to ProcessResponce from the base class. Renaming a C# method
 * therefore changes the remote call. Auscultation and IsForwardLungs mirror state locally, and
 * repeated type or pathology selections with an unchanged value send no RPC. SetAuscultationType
 * must run before GetCurrentDots or SetPatology, which read Auscultation without a null check.
 */
using System;
using System.Collections.Generic;
using Lanlaria.Medicine.Common.Models.Auscultation;
using Lanlaria.Medicine.Core.Infrastructure;
using Lanlaria.Medicine.Domain.Auscultation;
using RobotPatient.Common;
using ZeroJsonRpcClient.Clients;
using ZeroJsonRpcClient.Data;

namespace Lanlaria.Medicine.Core.Services.DummyServicesClientRealisations
{
    public class AuscultationServiceClient : ClientServiceBase, IAuscultationService
    {
        private readonly IJsonRpcClient jsonRpcClient;
        /// <summary>
        /// SetLugnsMode assigns this before the RPC, so it holds the requested mode whatever the
        /// response.
        /// </summary>
        public bool IsForwardLungs { get; set; } = true;

        public AuscultationModel Auscultation { get; set; }
        public StorageWorkerManager StorageWorkerManager { get; }

        public AuscultationServiceClient(IJsonRpcClient jsonRpcClient)
        {
            this.jsonRpcClient = jsonRpcClient;
        }

        public void SetLugnsMode(bool isForwardLungs)
        {
            IsForwardLungs = isForwardLungs;

            var response = jsonRpcClient.Call(nameof(SetLugnsMode), isForwardLungs);

            ProcessResponce(response);
        }

        /// <summary>
        /// The first call creates the model and sends the RPC. The same type again returns without
        /// any call. A different type replaces the whole model, so the local pathology selection is
        /// dropped.
        /// </summary>
        public void SetAuscultationType(AuscultationType auscultationType)
        {
            if (Auscultation == null)
            {
                Auscultation = new AuscultationModel(auscultationType);
            }
            else if (Auscultation.Type == auscultationType)
            {
                return;
            }

            Auscultation.Type = auscultationType;
            Auscultation = new AuscultationModel(auscultationType);

            var response = jsonRpcClient.Call(nameof(SetAuscultationType), auscultationType);

            ProcessResponce(response);
        }
     

        public List<Pathology> GetPathologies()
        {
            var response = jsonRpcClient.Call<List<Pathology>>(nameof(GetPathologies));

            ProcessResponce(response);

            return response.Result;
        }

        /// <summary>
        /// Returns an empty list without contacting the service when no pathology is selected.
        /// Throws NullReferenceException if no type has been set.
        /// </summary>
        public List<Dot> GetCurrentDots()
        {
            if (Auscultation.SelectedPathology != null)
            {
                var response = jsonRpcClient.Call<List<Dot>>(nameof(GetCurrentDots));

                ProcessResponce(response);

                return response.Result;
            }

            return new List<Dot>();
        }

        /// <summary>
        /// Pathologies are compared by Name only, so one with a matching name but other differences
        /// sends nothing. With no current selection, the placeholder is replaced by the argument at
        /// once and the RPC is sent. A null argument throws once a selection exists.
        /// </summary>
        public void SetPatology(Pathology pathology)
        {
            if (Auscultation.SelectedPathology == null)
            {
                Auscultation.SelectedPathology = new Pathology();
            }
            else if (Auscultation.SelectedPathology.Name == pathology.Name)
            {
                return;
            }

            Auscultation.SelectedPathology = pathology;

            var response = jsonRpcClient.Call(nameof(SetPatology), pathology);

            ProcessResponce(response);
        }

        /// <summary>
        /// The local selection is cleared only if present, but the RPC is sent every time.
        /// </summary>
        public void ResetSelectedPathology()
        {
            if (Auscultation?.SelectedPathology != null)
            {
                Auscultation.SelectedPathology = null;
            }

            var response =
                jsonRpcClient.Call( nameof(ResetSelectedPathology));

            ProcessResponce(response);
        }

        /// <summary>
        /// Both light methods only forward their arguments; no local state changes.
        /// </summary>
        public void SetLightState(int dotId, bool isEnable)
        {
            var response = jsonRpcClient.Call( nameof(SetLightState), dotId, isEnable);

            ProcessResponce(response);
        }

        public void SetLightStateByPathology(AuscultationType type, bool isEnable)
        {
            var response =
                jsonRpcClient.Call( nameof(SetLightStateByPathology), type, isEnable);

            ProcessResponce(response);
        }
    }
}
