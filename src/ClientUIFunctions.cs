/*
 * Gathers fifty public callback fields, each of its own on...-named type, into one internal struct
 * that is filled in and handed around as a single value. Because it is a struct, assigning it or
 * passing it by value copies every field, so a handler set on a copy does not reach the original.
 * A default instance leaves every field at its type's default value.
 */
using UnityEngine;
using System.Runtime.InteropServices.ComTypes;

/// <summary>
/// Has only plain public fields and no properties or methods, so assigning a field is the only step
/// needed to set a callback.
/// </summary>
internal struct ClientUIFunctions
{
	public onConnectStatusChangeEvent m_onConnectStatusChangeEvent;

	public onServerProtocolVersionEvent m_onServerProtocolVersionEvent;

	public onNewChannelEvent m_onNewChannelEvent;

	public onNewChannelCreatedEvent m_onNewChannelCreatedEvent;

	public onDelChannelEvent m_onDelChannelEvent;

	public onChannelMoveEvent m_onChannelMoveEvent;

	public onUpdateChannelEvent m_onUpdateChannelEvent;

	public onUpdateChannelEditedEvent m_onUpdateChannelEditedEvent;

	public onUpdateClientEvent m_onUpdateClientEvent;

	public onClientMoveEvent m_onClientMoveEvent;

	public onClientMoveSubscriptionEvent m_onClientMoveSubscriptionEvent;

	public onClientMoveTimeoutEvent m_onClientMoveTimeoutEvent;

	public onClientMoveMovedEvent m_onClientMoveMovedEvent;

	public onClientKickFromChannelEvent m_onClientKickFromChannelEvent;

	public onClientKickFromServerEvent m_onClientKickFromServerEvent;

	public onClientIDsEvent m_onClientIDsEvent;

	/// <summary>
	/// Each Finished field comes right after its matching per-item field, and the same pairing
	/// recurs for channel subscribe, channel unsubscribe and file list.
	/// </summary>
	public onClientIDsFinishedEvent m_onClientIDsFinishedEvent;

	public onServerEditedEvent m_onServerEditedEvent;

	public onServerUpdatedEvent m_onServerUpdatedEvent;

	public onServerErrorEvent m_onServerErrorEvent;

	public onServerStopEvent m_onServerStopEvent;

	public onTextMessageEvent m_onTextMessageEvent;

	public onTalkStatusChangeEvent m_onTalkStatusChangeEvent;

	public onIgnoredWhisperEvent m_onIgnoredWhisperEvent;

	public onConnectionInfoEvent m_onConnectionInfoEvent;

	public onServerConnectionInfoEvent m_onServerConnectionInfoEvent;

	public onChannelSubscribeEvent m_onChannelSubscribeEvent;

	public onChannelSubscribeFinishedEvent m_onChannelSubscribeFinishedEvent;

	public onChannelUnsubscribeEvent m_onChannelUnsubscribeEvent;

	public onChannelUnsubscribeFinishedEvent m_onChannelUnsubscribeFinishedEvent;

	public onChannelDescriptionUpdateEvent m_onChannelDescriptionUpdateEvent;

	public onChannelPasswordChangedEvent m_onChannelPasswordChangedEvent;

	public onPlaybackShutdownCompleteEvent m_onPlaybackShutdownCompleteEvent;

	public onSoundDeviceListChangedEvent m_onSoundDeviceListChangedEvent;

	/// <summary>
	/// The four Edit...VoiceData fields sit together here, as do the two Custom3dRolloff fields and
	/// the two CustomPacket fields below them.
	/// </summary>
	public onEditPlaybackVoiceDataEvent m_onEditPlaybackVoiceDataEvent;

	public onEditPostProcessVoiceDataEvent m_onEditPostProcessVoiceDataEvent;

	public onEditMixedPlaybackVoiceDataEvent m_onEditMixedPlaybackVoiceDataEvent;

	public onEditCapturedVoiceDataEvent m_onEditCapturedVoiceDataEvent;

	public onCustom3dRolloffCalculationClientEvent m_onCustom3dRolloffCalculationClientEvent;

	public onCustom3dRolloffCalculationWaveEvent m_onCustom3dRolloffCalculationWaveEvent;

	public onUserLoggingMessageEvent m_onUserLoggingMessageEvent;

	public onCustomPacketEncryptEvent m_onCustomPacketEncryptEvent;

	public onCustomPacketDecryptEvent m_onCustomPacketDecryptEvent;

	public onProvisioningSlotRequestResultEvent m_onProvisioningSlotRequestResultEvent;

	public onCheckServerUniqueIdentifierEvent m_onCheckServerUniqueIdentifierEvent;

	public onClientPasswordEncrypt m_onClientPasswordEncrypt;

	public onFileTransferStatusEvent m_onFileTransferStatusEvent;

	public onFileListEvent m_onFileListEvent;

	public onFileListFinishedEvent m_onFileListFinishedEvent;

	public onFileInfoEvent m_onFileInfoEvent;
}
