/*
 * Walks a function bus model depth-first from the binding API root and prunes objects that lack a
 * required member, reporting each pruned object as an Error issue. Every Visit overload works
 * through the shared RemoveIncompleteObjectsData: it clears isObjectIncomplete, runs its checks,
 * and leaves the flag set (with lastInvalidMember) when its node is incomplete. The caller that
 * iterates the node then detaches it, records it as removed, and clears the flag again. References
 * to objects recorded as removed are cleared wherever they are met. Because of this, the order in
 * which lists are walked decides which stale references get caught.
 */
namespace Vector.CANoe.FunctionBus.CANBindingApi.Persistency
{
    #region Usings
    using System.Collections.Generic;

    using Vector.CANoe.FunctionBus.Persistency;
    using Vector.CANoe.FunctionBus.Persistency.Helpers;
    #endregion

    /// <summary>
    /// The <see cref="RemoveInvalidObjectsVisitor"/> removes all invalid objects from a model.
    /// </summary>
    internal class RemoveInvalidObjectsVisitor : HierarchicalVisitor
    {
        #region Private fields
        /// <summary>
        /// Visitor specific data
        /// </summary>
        private RemoveIncompleteObjectsData data;

        /// <summary>
        /// The validation issues
        /// </summary>
        private List<IValidationIssue> issues;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveInvalidObjectsVisitor" /> class.
        /// </summary>
        /// <param name="baseVisitor">The base visitor.</param>
        /// <param name="issues">The issues.</param>
        public RemoveInvalidObjectsVisitor(ILibraryVisitor baseVisitor, List<IValidationIssue> issues)
                : base(baseVisitor)
        {
            // The list is kept by reference and only ever appended to, so the caller reads every
            // issue from its own list after the walk.
            this.issues = issues;
        }

        #region Visiting Methods
        /// <summary>
        /// Sets the visitor specific data.
        /// </summary>
        /// <param name="data">The data.</param>
        public override void SetVisitorSpecificData(object data)
        {
            // Must be called before any Visit, since every overload dereferences data; the cast
            // throws InvalidCastException for any other object type.
            this.data = (RemoveIncompleteObjectsData)data;
        }

        /// <summary>
        /// Visits / visits only attributes for the input PDU object.
        /// </summary>
        /// <param name="node"><see cref="IContainedPDU"/>object</param>
        public override void Visit(Vector.CANoe.FunctionBus.Editing.IContainedPDU node)
        {
            // Each Visit clears the shared flag first, because it may still hold a value left by a
            // sibling or by the base visit.
            data.isObjectIncomplete = false;

            // The cast picks the general overload so the checks common to all function bus objects
            // run first; if they mark the node incomplete, the PDU-specific checks are skipped.
            Visit((Editing.IFunctionBusObject)node);

            if (data.isObjectIncomplete)
            {
                return;
            }

            // PDU is a reference, not an owned child, so it is never visited here. It is only
            // compared with objects already removed, and a stale reference is cleared on the model
            // itself.
            Editing.IPDUFEP pDU = node.PDU;
            if (pDU != null && data.removedObjects.Contains(pDU))
            {
                node.PDU = null;
                pDU = null;
            }

            // PDU is required: a contained PDU whose PDU was never set, or was just cleared,
            // reports "PDU" as its missing member. The loop that visited it then removes it.
            if (pDU == null)
            {
                data.isObjectIncomplete = true;
                data.lastInvalidMember = "PDU";
            }

            if (data.isObjectIncomplete)
            {
                return;
            }
        }

        /// <summary>
        /// Visits / visits only attributes for the input PDU object.
        /// </summary>
        /// <param name="node"><see cref="IContainerPDU"/>object</param>
        public override void Visit(Vector.CANoe.FunctionBus.Editing.IContainerPDU node)
        {
            data.isObjectIncomplete = false;

            Visit((Editing.IFunctionBusObject)node);

            if (data.isObjectIncomplete)
            {
                return;
            }

            // These contained PDUs are owned list entries and are fully visited. This may be the
            // second visit for an entry that also appears in CommonCore's ContainedPdus list.
            Editing.IEditableList<Editing.IContainedPDU> ContainedPDUs = node.ContainedPDUs;
            if (ContainedPDUs.Size > 0)
            {
                // index is the read position and only advances when an element stays, because the
                // loop relies on the next element moving into the slot after RemoveElement. The
                // count feeds the path and advances for every visited element. Example: [A,
                // B(incomplete), C] gives path indices 0, 1 and 2, while C is read at index 1.
                uint index = 0;
                uint ContainedPDUsCount = 0;

                while (index < ContainedPDUs.Size)
                {
                    Editing.IContainedPDU containedPDU = ContainedPDUs.GetElement(index);
                    // An entry already recorded as removed, for example by the ContainedPdus pass
                    // in CommonCore, is dropped silently. There is no path change, no issue, and
                    // the count does not advance.
                    if (data.removedObjects.Contains(containedPDU))
                    {
                        ContainedPDUs.RemoveElement(containedPDU);
                        continue;
                    }

                    // The path is pushed before the child is visited, so the issue text below
                    // names the child's position, not the container's.
                    data.UpdateCurrentPath(containedPDU, "ContainedPDUs", ContainedPDUsCount);
                    PreVisit(containedPDU);
                    Visit(containedPDU);
                    PostVisit(containedPDU);
                    if (data.isObjectIncomplete)
                    {
                        // The child is recorded as removed before it is detached, so later
                        // reference checks against removedObjects can match it.
                        data.AddRemovedObject(containedPDU);
                        ContainedPDUs.RemoveElement(containedPDU);
                        // Example: a contained PDU without a PDU yields "Removed object <path>
                        // because its member 'PDU' is missing."
                        this.issues.Add(new ValidationIssue
                        {
                            Severity = SeverityLevel.Error,
                            Type = IssueType.Element_Missing,
                            Description = "Removed object " + data.currentObjectPath + " because its member '" + data.lastInvalidMember + "' is missing.",
                            AffectedElements = new List<IFBModelObject> { containedPDU }
                        });
                        // Clears the child's failure so that it does not mark this container
                        // incomplete; the loop goes on with the next entry.
                        data.isObjectIncomplete = false;
                    }
                    else
                    {
                        index++;
                    }

                    // Runs on both branches to pop the path pushed above. It is not reached on the
                    // early continue, which pushed nothing.
                    data.RestoreLastPath();
                    ContainedPDUsCount++;
                }
            }

            if (data.isObjectIncomplete)
            {
                return;
            }
        }

        /// <summary>
        /// Visits / visits only attributes for the input PDU object.
        /// </summary>
        /// <param name="node"><see cref="IMappedPDU"/>object</param>
        public override void Visit(Vector.CANoe.FunctionBus.Editing.IMappedPDU node)
        {
            data.isObjectIncomplete = false;

            Visit((Editing.IFunctionBusObject)node);

            if (data.isObjectIncomplete)
            {
                return;
            }

            // The mapped PDU's PDU reference is cleared when it points to a removed object, but a
            // missing PDU does not mark the mapped PDU incomplete.
            Editing.IPDUFEP pDU = node.PDU;
            if (pDU != null && data.removedObjects.Contains(pDU))
            {
                node.PDU = null;
                pDU = null;
            }

            if (data.isObjectIncomplete)
            {
                return;
            }

            // The container reference is treated the same way: it is cleared if stale and not
            // required. A mapped PDU therefore survives with neither PDU nor ContainerPDU set.
            Editing.IContainerPDU containerPDU = node.ContainerPDU;
            if (containerPDU != null && data.removedObjects.Contains(containerPDU))
            {
                node.ContainerPDU = null;
                containerPDU = null;
            }

            if (data.isObjectIncomplete)
            {
                return;
            }
        }
        /// <summary>
        /// Visits/ visits only attributes for the input BitTiming object.
        /// </summary>
        /// <param name="node">The input node.</param>
        public override void Visit(Vector.CANoe.FunctionBus.Editing.ICANBitTiming node)
        {
            // A plain bit timing has no members of its own to check, so only the common checks can
            // make it incomplete.
            data.isObjectIncomplete = false;

            Visit((Editing.IFunctionBusObject)node);

            if (data.isObjectIncomplete)
            {
                return;
            }
        }

        /// <summary>
        /// Visits / visits only attributes for the input BitTiming object.
        /// </summary>
        /// <param name="node">The input node.<see cref="ICANChannelBitTiming"/>object</param>
        public override void Visit(Vector.CANoe.FunctionBus.Editing.ICANChannelBitTiming node)
        {
            data.isObjectIncomplete = false;

            Visit((Editing.IFunctionBusObject)node);

            if (data.isObjectIncomplete)
            {
                return;
            }

            // ArbitrationPhase is an owned child, so unlike a PDU reference it is visited in full,
            // with its own path entry.
            Editing.ICANBitTiming arbitrationPhase = node.ArbitrationPhase;
            if (arbitrationPhase != null && data.removedObjects.Contains(arbitrationPhase))
            {
                node.ArbitrationPhase = null;
                arbitrationPhase = null;
            }

            if (arbitrationPhase != null)
            {
                data.UpdateCurrentPath(arbitrationPhase, "ArbitrationPhase");
                PreVisit(arbitrationPhase);
                Visit(arbitrationPhase);
                PostVisit(arbitrationPhase);
                // A failed phase is detached and reported, and the local is nulled so the
                // required-member check below also marks this channel bit timing incomplete.
                if (data.isObjectIncomplete)
                {
                    node.ArbitrationPhase = null;
                    data.AddRemovedObject(arbitrationPhase);
                    this.issues.Add(new ValidationIssue
                    {
                        Severity = SeverityLevel.Error,
                        Type = IssueType.Element_Missing,
                        Description = "Removed object " + data.currentObjectPath + " because its member '" + data.lastInvalidMember + "' is missing.",
                        AffectedElements = new List<IFBModelObject> { arbitrationPhase }
                    });
                    arbitrationPhase = null;
                    data.isObjectIncomplete = false;
                }

                data.RestoreLastPath();
            }

            // Example: the phase is missing or was just removed, so this node reports
            // "ArbitrationPhase". Its caller then removes it as well, and the removal spreads one
            // level up.
            if (arbitrationPhase == null)
            {
                data.isObjectIncomplete = true;
                data.lastInvalidMember = "ArbitrationPhase";
            }

            // Returning here skips DataPhase, so lastInvalidMember keeps "ArbitrationPhase" for
            // the caller's issue text.
            if (data.isObjectIncomplete)
            {
                return;
            }

            // DataPhase follows the same pattern: clear the stale reference, visit the child,
            // remove it if incomplete, then require it.
            Editing.ICANBitTiming dataPhase = node.DataPhase;
            if (dataPhase != null && data.removedObjects.Contains(dataPhase))
            {
                node.DataPhase = null;
                dataPhase = null;
            }

            if (dataPhase != null)
            {
                data.UpdateCurrentPath(dataPhase, "DataPhase");
                PreVisit(dataPhase);
                Visit(dataPhase);
                PostVisit(dataPhase);
                if (data.isObjectIncomplete)
                {
                    node.DataPhase = null;
                    data.AddRemovedObject(dataPhase);
                    this.issues.Add(new ValidationIssue
                    {
                        Severity = SeverityLevel.Error,
                        Type = IssueType.Element_Missing,
                        Description = "Removed object " + data.currentObjectPath + " because its member '" + data.lastInvalidMember + "' is missing.",
                        AffectedElements = new List<IFBModelObject> { dataPhase }
                    });
                    dataPhase = null;
                    data.isObjectIncomplete = false;
                }

                data.RestoreLastPath();
            }

            // The flag stays set on return, so whichever visit called this one decides what
            // happens to this node.
            if (dataPhase == null)
            {
                data.isObjectIncomplete = true;
                data.lastInvalidMember = "DataPhase";
            }
        }

        /// <summary>
        /// Visits / visits only attributes for the input MappedPDUReference object.
        /// </summary>
        /// <param name="node"><see cref="IMappedPDUReference"/>object</param>
        public override void Visit(Vector.CANoe.FunctionBus.Editing.IMappedPDUReference node)
        {
            data.isObjectIncomplete = false;

            Visit((Editing.IFunctionBusObject)node);

            if (data.isObjectIncomplete)
            {
                return;
            }

            // MappedPDU is a required reference. A reference to a mapped PDU removed during the
            // CommonCore pass is cleared here, and the reference then reports "MappedPDU" as
            // missing.
            Editing.IMappedPDU mappedPDU = node.MappedPDU;
            if (mappedPDU != null && data.removedObjects.Contains(mappedPDU))
            {
                node.MappedPDU = null;
                mappedPDU = null;
            }

            if (mappedPDU == null)
            {
                data.isObjectIncomplete = true;
                data.lastInvalidMember = "MappedPDU";
            }
        }

        /// <summary>
        /// Visits / visits only attributes for the input CANFrame object.
        /// </summary>
        /// <param name="node"><see cref="ICANFrame"/>object</param>
        public override void Visit(Vector.CANoe.FunctionBus.Editing.ICANFrame node)
        {
            data.isObjectIncomplete = false;

            Visit((Editing.IFunctionBusObject)node);

            if (data.isObjectIncomplete)
            {
                return;
            }

            // Each frame's references are pruned by the same read-index and path-count loop used
            // for contained PDUs; a frame itself is never made incomplete by losing references.
            Editing.IEditableList<Editing.IMappedPDUReference> MappedPDUs = node.MappedPDUs;
            if (MappedPDUs.Size > 0)
            {
                uint index = 0;
                uint MappedPDUsCount = 0;

                while (index < MappedPDUs.Size)
                {
                    Editing.IMappedPDUReference mappedPDUReference = MappedPDUs.GetElement(index);
                    // References already recorded as removed are dropped without an issue and
                    // without advancing either counter.
                    if (data.removedObjects.Contains(mappedPDUReference))
                    {
                        MappedPDUs.RemoveElement(mappedPDUReference);
                        continue;
                    }

                    data.UpdateCurrentPath(mappedPDUReference, "MappedPDUs", MappedPDUsCount);
                    PreVisit(mappedPDUReference);
                    Visit(mappedPDUReference);
                    PostVisit(mappedPDUReference);
                    if (data.isObjectIncomplete)
                    {
                        data.AddRemovedObject(mappedPDUReference);
                        MappedPDUs.RemoveElement(mappedPDUReference);
                        this.issues.Add(new ValidationIssue
                        {
                            Severity = SeverityLevel.Error,
                            Type = IssueType.Element_Missing,
                            Description = "Removed object " + data.currentObjectPath + " because its member '" + data.lastInvalidMember + "' is missing.",
                            AffectedElements = new List<IFBModelObject> { mappedPDUReference }
                        });
                        data.isObjectIncomplete = false;
                    }
                    else
                    {
                        index++;
                    }

                    data.RestoreLastPath();
                    MappedPDUsCount++;
                }
            }

            if (data.isObjectIncomplete)
            {
                return;
            }
        }

        /// <summary>
        /// Visits / visits only attributes for the input CommonCoreApi object.
        /// </summary>
        /// <param name="node"><see cref="ICommonCoreApi"/>object</param>
        public override void Visit(Vector.CANoe.FunctionBus.Editing.ICommonCoreApi node)
        {
            data.isObjectIncomplete = false;

            Visit((Editing.IFunctionBusObject)node);

            if (data.isObjectIncomplete)
            {
                return;
            }

            // The three lists run in a fixed order: contained PDUs, then containers, then mapped
            // PDUs. Each later pass can drop references to objects rejected by an earlier one.
            Editing.IEditableList<Editing.IContainedPDU> ContainedPdus = node.ContainedPdus;
            if (ContainedPdus.Size > 0)
            {
                uint index = 0;
                uint ContainedPdusCount = 0;

                while (index < ContainedPdus.Size)
                {
                    Editing.IContainedPDU containedPDU = ContainedPdus.GetElement(index);
                    // Entries already recorded as removed, possibly through another path in the
                    // model, are dropped silently.
                    if (data.removedObjects.Contains(containedPDU))
                    {
                        ContainedPdus.RemoveElement(containedPDU);
                        continue;
                    }

                    data.UpdateCurrentPath(containedPDU, "ContainedPdus", ContainedPdusCount);
                    PreVisit(containedPDU);
                    Visit(containedPDU);
                    PostVisit(containedPDU);
                    if (data.isObjectIncomplete)
                    {
                        // Recording the contained PDU here lets each container's ContainedPDUs
                        // pass, which runs next, discard it without a second issue.
                        data.AddRemovedObject(containedPDU);
                        ContainedPdus.RemoveElement(containedPDU);
                        this.issues.Add(new ValidationIssue
                        {
                            Severity = SeverityLevel.Error,
                            Type = IssueType.Element_Missing,
                            Description = "Removed object " + data.currentObjectPath + " because its member '" + data.lastInvalidMember + "' is missing.",
                            AffectedElements = new List<IFBModelObject> { containedPDU }
                        });
                        data.isObjectIncomplete = false;
                    }
                    else
                    {
                        index++;
                    }

                    data.RestoreLastPath();
                    ContainedPdusCount++;
                }
            }

            if (data.isObjectIncomplete)
            {
                return;
            }

            // Containers are visited after the contained PDUs, so their ContainedPDUs lists
            // already see every contained PDU removed above.
            Editing.IEditableList<Editing.IContainerPDU> ContainerPdus = node.ContainerPdus;
            if (ContainerPdus.Size > 0)
            {
                uint index = 0;
                uint ContainerPdusCount = 0;

                while (index < ContainerPdus.Size)
                {
                    Editing.IContainerPDU containerPDU = ContainerPdus.GetElement(index);
                    if (data.removedObjects.Contains(containerPDU))
                    {
                        ContainerPdus.RemoveElement(containerPDU);
                        continue;
                    }

                    data.UpdateCurrentPath(containerPDU, "ContainerPdus", ContainerPdusCount);
                    PreVisit(containerPDU);
                    Visit(containerPDU);
                    PostVisit(containerPDU);
                    if (data.isObjectIncomplete)
                    {
                        // A removed container is recorded before the mapped PDU pass, so mapped
                        // PDUs that point to it have their ContainerPDU cleared below.
                        data.AddRemovedObject(containerPDU);
                        ContainerPdus.RemoveElement(containerPDU);
                        this.issues.Add(new ValidationIssue
                        {
                            Severity = SeverityLevel.Error,
                            Type = IssueType.Element_Missing,
                            Description = "Removed object " + data.currentObjectPath + " because its member '" + data.lastInvalidMember + "' is missing.",
                            AffectedElements = new List<IFBModelObject> { containerPDU }
                        });
                        data.isObjectIncomplete = false;
                    }
                    else
                    {
                        index++;
                    }

                    data.RestoreLastPath();
                    ContainerPdusCount++;
                }
            }

            if (data.isObjectIncomplete)
            {
                return;
            }

            // Mapped PDUs come last because their PDU and ContainerPDU references depend on the
            // removals recorded by the two earlier passes.
            Editing.IEditableList<Editing.IMappedPDU> MappedPDUs = node.MappedPDUs;
            if (MappedPDUs.Size > 0)
            {
                uint index = 0;
                uint MappedPDUsCount = 0;

                while (index < MappedPDUs.Size)
                {
                    Editing.IMappedPDU mappedPDU = MappedPDUs.GetElement(index);
                    if (data.removedObjects.Contains(mappedPDU))
                    {
                        MappedPDUs.RemoveElement(mappedPDU);
                        continue;
                    }

                    data.UpdateCurrentPath(mappedPDU, "MappedPDUs", MappedPDUsCount);
                    PreVisit(mappedPDU);
                    Visit(mappedPDU);
                    PostVisit(mappedPDU);
                    if (data.isObjectIncomplete)
                    {
                        // Mapped PDUs removed here are recorded so that the frame pass in the
                        // binding API can reject the references that point to them.
                        data.AddRemovedObject(mappedPDU);
                        MappedPDUs.RemoveElement(mappedPDU);
                        this.issues.Add(new ValidationIssue
                        {
                            Severity = SeverityLevel.Error,
                            Type = IssueType.Element_Missing,
                            Description = "Removed object " + data.currentObjectPath + " because its member '" + data.lastInvalidMember + "' is missing.",
                            AffectedElements = new List<IFBModelObject> { mappedPDU }
                        });
                        data.isObjectIncomplete = false;
                    }
                    else
                    {
                        index++;
                    }

                    data.RestoreLastPath();
                    MappedPDUsCount++;
                }
            }

            if (data.isObjectIncomplete)
            {
                return;
            }
        }

        /// <summary>
        /// Visits / visits only attributes for the input ICANBindingApi object.
        /// </summary>
        /// <param name="node"><see cref="ICANBindingApi"/>object</param>
        public override void Visit(Vector.CANoe.FunctionBus.Editing.ICANBindingApi node)
        {
            // Unlike the other overloads, the root does not call the common IFunctionBusObject
            // visit; its checks start directly with CommonCore.
            data.isObjectIncomplete = false;

            Editing.ICommonCoreApi commonCore = node.CommonCore;
            if (commonCore != null && data.removedObjects.Contains(commonCore))
            {
                node.CommonCore = null;
                commonCore = null;
            }

            // CommonCore is visited before any frame, so every PDU removal is recorded before the
            // frames' references are checked.
            if (commonCore != null)
            {
                data.UpdateCurrentPath(commonCore, "CommonCore");
                PreVisit(commonCore);
                Visit(commonCore);
                PostVisit(commonCore);
                // A CommonCore that comes back incomplete is detached and reported like any other
                // owned child.
                if (data.isObjectIncomplete)
                {
                    node.CommonCore = null;
                    data.AddRemovedObject(commonCore);
                    this.issues.Add(new ValidationIssue
                    {
                        Severity = SeverityLevel.Error,
                        Type = IssueType.Element_Missing,
                        Description = "Removed object " + data.currentObjectPath + " because its member '" + data.lastInvalidMember + "' is missing.",
                        AffectedElements = new List<IFBModelObject> { commonCore }
                    });
                    commonCore = null;
                    data.isObjectIncomplete = false;
                }

                data.RestoreLastPath();
            }

            // CommonCore is required: without it the root reports "CommonCore" as missing, and the
            // frames are not walked.
            if (commonCore == null)
            {
                data.isObjectIncomplete = true;
                data.lastInvalidMember = "CommonCore";
            }

            // Returning here leaves the frame bindings untouched and the flag set for the code
            // that started the walk.
            if (data.isObjectIncomplete)
            {
                return;
            }

            // Frames are walked after CommonCore so that each mapped PDU reference sees the mapped
            // PDUs removed there. Example: a removed mapped PDU causes its reference to be dropped
            // from a frame, which adds one more issue.
            Editing.IEditableList<Editing.ICANFrame> CANFrameBindings = node.CANFrameBindings;
            if (CANFrameBindings.Size > 0)
            {
                uint index = 0;
                uint CANFrameBindingsCount = 0;

                while (index < CANFrameBindings.Size)
                {
                    Editing.ICANFrame frame = CANFrameBindings.GetElement(index);
                    if (data.removedObjects.Contains(frame))
                    {
                        CANFrameBindings.RemoveElement(frame);
                        continue;
                    }

                    data.UpdateCurrentPath(frame, "CANFrameBindings", CANFrameBindingsCount);
                    PreVisit(frame);
                    Visit(frame);
                    PostVisit(frame);
                    if (data.isObjectIncomplete)
                    {
                        // A frame can only be removed through the common checks in its own visit,
                        // because losing references never sets the flag.
                        data.AddRemovedObject(frame);
                        CANFrameBindings.RemoveElement(frame);
                        this.issues.Add(new ValidationIssue
                        {
                            Severity = SeverityLevel.Error,
                            Type = IssueType.Element_Missing,
                            Description = "Removed object " + data.currentObjectPath + " because its member '" + data.lastInvalidMember + "' is missing.",
                            AffectedElements = new List<IFBModelObject> { frame }
                        });
                        data.isObjectIncomplete = false;
                    }
                    else
                    {
                        index++;
                    }

                    // The path is popped for every visited frame, so after the loop the current
                    // path points at the root again.
                    data.RestoreLastPath();
                    CANFrameBindingsCount++;
                }
            }

            if (data.isObjectIncomplete)
            {
                return;
            }
        }
        #endregion
    }
}
