namespace App.Controls
{
    internal static class StringTable
    {
        public static string GetString0() { return AppInfo.CdnBaseUrl; }
        public static string GetString1() { return "/manifest.json"; }
        public static string GetString2() { return AppInfo.CompanyName; }
        public static string GetString3() { return AppInfo.ProductName; }
        public static string GetString4() { return "GET"; }
        public static string GetString5() { return ".part"; }
        public static string GetString6() { return "The downloaded file size does not match the manifest."; }
        public static string GetString7() { return "The SHA-256 checksum does not match the manifest."; }
        public static string GetString8() { return AppInfo.PackageId + "/" + AppInfo.Version; }
        public static string GetString9() { return "no-cache"; }
        public static string GetString10() { return "The operation was cancelled."; }
        public static string GetString11() { return "The download failed."; }
        public static string GetString12() { return "window.title"; }
        public static string GetString13() { return AppInfo.ProductTitle; }
        public static string GetString14() { return "main.title"; }
        public static string GetString15() { return "main.subtitle"; }
        public static string GetString16() { return "main.notice"; }
        public static string GetString17() { return "feature.1"; }
        public static string GetString18() { return "feature.2"; }
        public static string GetString19() { return "feature.3"; }
        public static string GetString20() { return "feature.4"; }
        public static string GetString21() { return "product.1"; }
        public static string GetString22() { return "product.2"; }
        public static string GetString23() { return "button.install"; }
        public static string GetString24() { return "button.cancel"; }
        public static string GetString25() { return "button.install_again"; }
        public static string GetString26() { return "button.close"; }
        public static string GetString27() { return "footer.ready"; }
        public static string GetString28() { return "footer.downloading"; }
        public static string GetString29() { return "footer.finishing"; }
        public static string GetString30() { return "footer.extracting"; }
        public static string GetString31() { return "footer.cancelled"; }
        public static string GetString32() { return "footer.cancelling"; }
        public static string GetString33() { return "footer.failed"; }
        public static string GetString34() { return "footer.done"; }
        public static string GetString35() { return "error.network"; }
        public static string GetString36() { return ""; }
        public static string GetString37() { return "fr"; }
        public static string GetString38() { return "de"; }
        public static string GetString39() { return "es"; }
        public static string GetString40() { return "it"; }
        public static string GetString41() { return "badge"; }
        public static string GetString42() { return "100 % GRATUIT"; }
        public static string GetString43() { return "folder.caption"; }
        public static string GetString44() { return "DOSSIER D’INSTALLATION"; }
        public static string GetString45() { return "folder.browse"; }
        public static string GetString46() { return "Parcourir…"; }
        public static string GetString47() { return "folder.dialog"; }
        public static string GetString48() { return "Choisissez le dossier où installer FoxFlash Offline Loader."; }
        public static string GetString49() { return "space.loading"; }
        public static string GetString50() { return "Lecture de la taille du paquet…"; }
        public static string GetString51() { return "space.unavailable"; }
        public static string GetString52() { return "Impossible de lire la liste des paquets."; }
        public static string GetString53() { return "space.format"; }
        public static string GetString54() { return "Taille du paquet\u00A0: {0}  ·  Espace requis\u00A0: {1}"; }
        public static string GetString55() { return "space.too_small"; }
        public static string GetString56() { return "Espace insuffisant\u00A0: {0} disponibles, {1} requis."; }
        public static string GetString57() { return "footer.no_space"; }
        public static string GetString58() { return "Espace disque insuffisant dans ce dossier."; }
        public static string GetString59() { return "footer.installed"; }
        public static string GetString60() { return "Déjà installé dans ce dossier."; }
        public static string GetString61() { return "button.reinstall"; }
        public static string GetString62() { return "Réinstaller"; }
        public static string GetString63() { return "uninstall.question"; }
        public static string GetString64() { return "Voulez-vous désinstaller FoxFlash Offline Loader et tous ses fichiers\u00A0?"; }
        public static string GetString65() { return "uninstall.done"; }
        public static string GetString66() { return "FoxFlash Offline Loader a été désinstallé."; }
        public static string GetString67() { return "uninstall.close_programs"; }
        public static string GetString68() { return "Fermez d’abord ces programmes\u00A0: {0}"; }
        public static string GetString69() { return "uninstall.failed"; }
        public static string GetString70() { return "La désinstallation a échoué. Fermez les programmes qui utilisent le dossier d’installation et réessayez."; }
        public static string GetString71() { return "link.text"; }
        public static string GetString72() { return "Mises à jour et aide sur le site NorviVan."; }
        public static string GetString73() { return "completion.title"; }
        public static string GetString74() { return "Installation terminée"; }
        public static string GetString75() { return "completion.text"; }
        public static string GetString76() { return "FoxFlash Offline Loader est installé. Cliquez sur le bouton ci-dessous pour lancer le loader."; }
        public static string GetString77() { return "completion.button"; }
        public static string GetString78() { return "Lancer le loader"; }
        public static string GetString79() { return "stage.preparing"; }
        public static string GetString80() { return "Préparation…"; }
        public static string GetString81() { return "stage.verifying"; }
        public static string GetString82() { return "Vérification des fichiers…"; }
        public static string GetString83() { return "stage.registering"; }
        public static string GetString84() { return "Création du désinstalleur et des raccourcis…"; }
        public static string GetString85() { return "progress.elapsed"; }
        public static string GetString86() { return "Écoulé"; }
        public static string GetString87() { return "progress.remaining"; }
        public static string GetString88() { return "Restant"; }
        public static string GetString89() { return "error.corrupt"; }
        public static string GetString90() { return "Un fichier téléchargé est corrompu (taille ou SHA-256 incorrect). Veuillez réessayer."; }
        public static string GetString91() { return "error.install"; }
        public static string GetString92() { return "L’installation a échoué."; }
        public static string GetString93() { return "error.unexpected"; }
        public static string GetString94() { return "Une erreur inattendue s’est produite pendant l’installation."; }
        public static string GetString95() { return "error.insecure_url"; }
        public static string GetString96() { return "La liste des paquets contient une adresse de téléchargement non sécurisée (HTTPS requis)."; }
        public static string GetString97() { return "error.disk_space"; }
        public static string GetString98() { return "Espace disque insuffisant\u00A0: {0} disponibles, {1} requis."; }
        public static string GetString99() { return "100 % GRATIS"; }
        public static string GetString100() { return "INSTALLATIONSORDNER"; }
        public static string GetString101() { return "Installation abgeschlossen"; }
        public static string GetString102() { return "FoxFlash Offline Loader ist installiert. Klicken Sie unten, um den Loader zu starten."; }
        public static string GetString103() { return "Loader starten"; }
        public static string GetString104() { return "Deinstallationsprogramm und Verknüpfungen werden erstellt…"; }
        public static string GetString105() { return "Dateien werden geprüft…"; }
        public static string GetString106() { return "Vergangen"; }
        public static string GetString107() { return "Verbleibend"; }
        public static string GetString108() { return "Eine heruntergeladene Datei ist beschädigt (Größe oder SHA-256 falsch). Bitte erneut versuchen."; }
        public static string GetString109() { return "Die Installation ist fehlgeschlagen."; }
        public static string GetString110() { return "Während der Installation ist ein unerwarteter Fehler aufgetreten."; }
        public static string GetString111() { return "Die Paketliste enthält eine unsichere Download-Adresse (HTTPS erforderlich)."; }
        public static string GetString112() { return "100 % GRATIS"; }
        public static string GetString113() { return "CARPETA DE INSTALACIÓN"; }
        public static string GetString114() { return "Instalación completada"; }
        public static string GetString115() { return "FoxFlash Offline Loader está instalado. Haga clic en el botón de abajo para iniciar el loader."; }
        public static string GetString116() { return "Iniciar el loader"; }
        public static string GetString117() { return "Creando el desinstalador y los accesos directos…"; }
        public static string GetString118() { return "Verificando archivos…"; }
        public static string GetString119() { return "Transcurrido"; }
        public static string GetString120() { return "Restante"; }
        public static string GetString121() { return "Un archivo descargado está dañado (tamaño o SHA-256 incorrecto). Inténtelo de nuevo."; }
        public static string GetString122() { return "La instalación ha fallado."; }
        public static string GetString123() { return "Se produjo un error inesperado durante la instalación."; }
        public static string GetString124() { return "La lista de paquetes contiene una dirección de descarga no segura (se requiere HTTPS)."; }
        public static string GetString125() { return "100% GRATUITO"; }
        public static string GetString126() { return "CARTELLA DI INSTALLAZIONE"; }
        public static string GetString127() { return "Installazione completata"; }
        public static string GetString128() { return "FoxFlash Offline Loader è installato. Fai clic sul pulsante qui sotto per avviare il loader."; }
        public static string GetString129() { return "Avvia il loader"; }
        public static string GetString130() { return "Creazione del programma di disinstallazione e dei collegamenti…"; }
        public static string GetString131() { return "Verifica dei file…"; }
        public static string GetString132() { return "Trascorso"; }
        public static string GetString133() { return "Rimanente"; }
        public static string GetString134() { return "Un file scaricato è danneggiato (dimensione o SHA-256 errati). Riprova."; }
        public static string GetString135() { return "L’installazione non è riuscita."; }
        public static string GetString136() { return "Si è verificato un errore imprevisto durante l’installazione."; }
        public static string GetString137() { return "L’elenco dei pacchetti contiene un indirizzo di download non sicuro (HTTPS richiesto)."; }
        public static string GetString138() { return "100% FREE"; }
        public static string GetString139() { return "INSTALL FOLDER"; }
        public static string GetString140() { return "Browse…"; }
        public static string GetString141() { return "Choose the folder where FoxFlash Offline Loader will be installed."; }
        public static string GetString142() { return "Reading the package size…"; }
        public static string GetString143() { return "The package list could not be read."; }
        public static string GetString144() { return "Package size: {0}  ·  Space required: {1}"; }
        public static string GetString145() { return "Not enough space: {0} available, {1} required."; }
        public static string GetString146() { return "Not enough disk space in this folder."; }
        public static string GetString147() { return "Already installed in this folder."; }
        public static string GetString148() { return "Reinstall"; }
        public static string GetString149() { return "Do you want to uninstall FoxFlash Offline Loader and all its files?"; }
        public static string GetString150() { return "FoxFlash Offline Loader has been uninstalled."; }
        public static string GetString151() { return "Close these programs first: {0}"; }
        public static string GetString152() { return "Uninstall failed. Close the programs that use the install folder and try again."; }
        public static string GetString153() { return "Updates and help on the NorviVan website."; }
        public static string GetString154() { return "Installation complete"; }
        public static string GetString155() { return "FoxFlash Offline Loader is installed. Click the button below to start the loader."; }
        public static string GetString156() { return "Launch the loader"; }
        public static string GetString157() { return "Preparing…"; }
        public static string GetString158() { return "Creating the uninstaller and shortcuts…"; }
        public static string GetString159() { return "Verifying files…"; }
        public static string GetString160() { return "Elapsed"; }
        public static string GetString161() { return "Remaining"; }
        public static string GetString162() { return "A downloaded file is corrupt (wrong size or SHA-256). Please try again."; }
        public static string GetString163() { return "The installation failed."; }
        public static string GetString164() { return "An unexpected error occurred during the installation."; }
        public static string GetString165() { return "The package list contains a download address that is not secure (HTTPS required)."; }
        public static string GetString166() { return "Not enough disk space: {0} available, {1} required."; }
        public static string GetString167() { return "en"; }
        public static string GetString168() { return "Settings"; }
        public static string GetString169() { return "settings.ini"; }
        public static string GetString170() { return "language="; }
        public static string GetString171() { return "pt"; }
        public static string GetString172() { return "nl"; }
        public static string GetString173() { return "pl"; }
        public static string GetString174() { return "ru"; }
        public static string GetString175() { return "tr"; }
        public static string GetString176() { return "zh"; }
        public static string GetString177() { return "ja"; }
        public static string GetString182() { return "N"; }
        public static string GetString183() { return "preparing"; }
        public static string GetString184() { return "verifying"; }
        public static string GetString185() { return "downloading"; }
        public static string GetString186() { return "finishing"; }
        public static string GetString187() { return "bin"; }
        public static string GetString189() { return AppInfo.CompanyName; }
        public static string GetString192() { return "NorviVan"; }
        public static string GetString195() { return "registering"; }
        public static string GetString197() { return "manifest"; }
        public static string GetString202() { return AppInfo.ExecutableName; }
        public static string GetString206() { return UninstallHelper.UninstallerFileName; }
        public static string GetString216() { return "DISKSPACE"; }
        public static string GetString221() { return @"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + AppInfo.PackageId; }
        public static string GetString227() { return AppInfo.WebsiteUrl; }
        public static string GetString228() { return "InstallLocation"; }
        public static string GetString233() { return "\""; }
        public static string GetString237() { return AppInfo.ProductName + ".lnk"; }
        public static string GetString248() { return "FoxFlash"; }
        public static string GetString249() { return "FoxFlashLoader"; }
        public static string GetString250() { return "NorviVan-FoxFlash-Offline-Loader"; }
        public static string GetString251() { return "NorviVan"; }
        public static string GetString252() { return "RenreTor"; }
        public static string GetString253() { return "RenreTorLoader"; }
        public static string GetString254() { return "FoxFlashService"; }
        public static string GetString256() { return "HTTPS"; }
        public static string GetString282() { return "App.Controls.Resources.Setup.ico"; }
        public static string GetString283() { return "App.Controls.Resources.BrandMark.png"; }
        public static string GetString284() { return "App.Controls.Resources.Wordmark.png"; }
        public static string GetString285() { return "•  "; }
        public static string GetString286() { return "— KB/s"; }
        public static string GetString287() { return "  ·  "; }
        public static string GetString288() { return ": "; }
        public static string GetString289() { return "0"; }
        public static string GetString290() { return " B/s"; }
        public static string GetString291() { return "0.0"; }
        public static string GetString292() { return " KB/s"; }
        public static string GetString293() { return " MB/s"; }
        public static string GetString294() { return "< 1 s"; }
        public static string GetString295() { return " h "; }
        public static string GetString296() { return "00"; }
        public static string GetString297() { return " min"; }
        public static string GetString298() { return " min "; }
        public static string GetString299() { return " s"; }
        public static string GetString300() { return "SHA-256"; }
        public static string GetString301() { return "package"; }
        public static string GetString302() { return "\r\n\r\n"; }
        public static string GetString303() { return "NorviVan"; }
        public static string GetString304() { return "The manifest is empty."; }
        public static string GetString305() { return "title"; }
        public static string GetString306() { return AppInfo.ProductTitle; }
        public static string GetString307() { return "author"; }
        public static string GetString308() { return "homepage"; }
        public static string GetString309() { return "NorviVan files"; }
        public static string GetString310() { return "The manifest lists no files."; }
        public static string GetString311() { return "RenreTor"; }
        public static string GetString312() { return "The manifest must list both NorviVan and RenreTor."; }
        public static string GetString313() { return @"""brands""\s*:\s*\[(.*)\]"; }
        public static string GetString314() { return @"\{[^{}\[\]]*""files""\s*:\s*\[[^\[\]]*\][^{}\[\]]*\}"; }
        public static string GetString315() { return "id"; }
        public static string GetString316() { return "name"; }
        public static string GetString317() { return @"\{[^{}]*\}"; }
        public static string GetString318() { return "path"; }
        public static string GetString319() { return "url"; }
        public static string GetString320() { return "sha256"; }
        public static string GetString321() { return "size"; }
        public static string GetString322() { return "Invalid SHA-256 in the manifest for: "; }
        public static string GetString323() { return "https://"; }
        public static string GetString324() { return "Download URL must use HTTPS: "; }
        public static string GetString325() { return @"""\s*:\s*""((?:[^""\\]|\\.)*)"""; }
        public static string GetString326() { return @"""\s*:\s*(-?\d+)"; }
        public static string GetString327() { return "xx"; }
        public static string GetString328() { return "Language"; }
        public static string GetString329() { return "Segoe UI"; }
        public static string GetString330() { return UninstallHelper.UninstallArgument; }
        public static string GetString331() { return UninstallHelper.UninstallRunArgument; }
        public static string GetString332() { return "FoxFlashUninstall-"; }
        public static string GetString333() { return ".exe"; }
        public static string GetString334() { return UninstallHelper.UninstallRunArgument + " \""; }
        public static string GetString335() { return "runas"; }
        public static string GetString336() { return ", "; }
        public static string GetString337() { return "FoxFlashUpdater"; }
        public static string GetString338() { return "Français"; }
        public static string GetString339() { return "Loader FoxFlash hors ligne gratuit"; }
        public static string GetString340() { return EntryCatalog.FrenchNotice; }
        public static string GetString341() { return "Téléchargement depuis le CDN officiel NorviVan"; }
        public static string GetString342() { return "Chaque fichier est vérifié par SHA-256"; }
        public static string GetString343() { return "Les téléchargements interrompus reprennent là où ils se sont arrêtés"; }
        public static string GetString344() { return "Compatible Windows 7, 8, 10 et 11 (32 et 64 bits)"; }
        public static string GetString345() { return "Installer NorviVan"; }
        public static string GetString346() { return "Installer RenreTor"; }
        public static string GetString347() { return "Installer"; }
        public static string GetString348() { return "Annuler"; }
        public static string GetString349() { return "Installer à nouveau"; }
        public static string GetString350() { return "Fermer"; }
        public static string GetString351() { return "Prêt à installer."; }
        public static string GetString352() { return "Téléchargement et installation en cours…"; }
        public static string GetString353() { return "Finalisation…"; }
        public static string GetString354() { return "Extraction…"; }
        public static string GetString355() { return "Installation annulée."; }
        public static string GetString356() { return "Annulation…"; }
        public static string GetString357() { return "L’installation a échoué."; }
        public static string GetString358() { return "Impossible de joindre le serveur de téléchargement. Vérifiez votre connexion Internet et réessayez."; }
        public static string GetString359() { return "English"; }
        public static string GetString360() { return "Free offline loader for FoxFlash"; }
        public static string GetString361() { return EntryCatalog.EnglishNotice; }
        public static string GetString362() { return "Downloads from the official NorviVan CDN"; }
        public static string GetString363() { return "Every file is checked with SHA-256"; }
        public static string GetString364() { return "Interrupted downloads resume where they stopped"; }
        public static string GetString365() { return "Windows 7 · 8 · 10 · 11  (x86 / x64)"; }
        public static string GetString366() { return "Install NorviVan"; }
        public static string GetString367() { return "Install RenreTor"; }
        public static string GetString368() { return "Install"; }
        public static string GetString369() { return "Cancel"; }
        public static string GetString370() { return "Install again"; }
        public static string GetString371() { return "Close"; }
        public static string GetString372() { return "Ready to install."; }
        public static string GetString373() { return "Downloading and installing…"; }
        public static string GetString374() { return "Finishing…"; }
        public static string GetString375() { return "Extracting…"; }
        public static string GetString376() { return "Installation cancelled."; }
        public static string GetString377() { return "Cancelling…"; }
        public static string GetString378() { return "The installation failed."; }
        public static string GetString379() { return "The download server could not be reached. Check your Internet connection and try again."; }
        public static string GetString380() { return "Deutsch"; }
        public static string GetString381() { return "Kostenloser Offline-Loader für FoxFlash"; }
        public static string GetString382() { return "Download vom offiziellen NorviVan-CDN"; }
        public static string GetString383() { return "Jede Datei wird per SHA-256 geprüft"; }
        public static string GetString384() { return "Unterbrochene Downloads werden fortgesetzt"; }
        public static string GetString385() { return "NorviVan installieren"; }
        public static string GetString386() { return "RenreTor installieren"; }
        public static string GetString387() { return "Installieren"; }
        public static string GetString388() { return "Abbrechen"; }
        public static string GetString389() { return "Erneut installieren"; }
        public static string GetString390() { return "Schließen"; }
        public static string GetString391() { return "Bereit zur Installation."; }
        public static string GetString392() { return "Download…"; }
        public static string GetString393() { return "Abschluss…"; }
        public static string GetString394() { return "Entpacken…"; }
        public static string GetString395() { return "Installation abgebrochen."; }
        public static string GetString396() { return "Wird abgebrochen…"; }
        public static string GetString397() { return "Die Installation ist fehlgeschlagen."; }
        public static string GetString398() { return "Der Download-Server ist nicht erreichbar. Prüfen Sie Ihre Internetverbindung und versuchen Sie es erneut."; }
        public static string GetString399() { return "Español"; }
        public static string GetString400() { return "Loader FoxFlash offline gratuito"; }
        public static string GetString401() { return "Descarga desde el CDN oficial de NorviVan"; }
        public static string GetString402() { return "Cada archivo se verifica con SHA-256"; }
        public static string GetString403() { return "Las descargas interrumpidas se reanudan donde se detuvieron"; }
        public static string GetString404() { return "Instalar NorviVan"; }
        public static string GetString405() { return "Instalar RenreTor"; }
        public static string GetString406() { return "Instalar"; }
        public static string GetString407() { return "Cancelar"; }
        public static string GetString408() { return "Reinstalar"; }
        public static string GetString409() { return "Cerrar"; }
        public static string GetString410() { return "Listo para instalar."; }
        public static string GetString411() { return "Descargando e instalando…"; }
        public static string GetString412() { return "Finalizando…"; }
        public static string GetString413() { return "Extrayendo…"; }
        public static string GetString414() { return "Instalación cancelada."; }
        public static string GetString415() { return "Cancelando…"; }
        public static string GetString416() { return "La instalación ha fallado."; }
        public static string GetString417() { return "No se pudo contactar con el servidor de descarga. Compruebe su conexión a Internet e inténtelo de nuevo."; }
        public static string GetString418() { return "Italiano"; }
        public static string GetString419() { return "Loader offline gratuito per FoxFlash"; }
        public static string GetString420() { return "Download dal CDN ufficiale NorviVan"; }
        public static string GetString421() { return "Ogni file viene verificato con SHA-256"; }
        public static string GetString422() { return "I download interrotti riprendono da dove si erano fermati"; }
        public static string GetString423() { return "Installa NorviVan"; }
        public static string GetString424() { return "Installa RenreTor"; }
        public static string GetString425() { return "Installa"; }
        public static string GetString426() { return "Annulla"; }
        public static string GetString427() { return "Installa di nuovo"; }
        public static string GetString428() { return "Chiudi"; }
        public static string GetString429() { return "Pronto per l’installazione."; }
        public static string GetString430() { return "Completamento…"; }
        public static string GetString431() { return "Estrazione…"; }
        public static string GetString432() { return "Installazione annullata."; }
        public static string GetString433() { return "Annullamento…"; }
        public static string GetString434() { return "L’installazione non è riuscita."; }
        public static string GetString435() { return "Impossibile raggiungere il server di download. Controlla la connessione a Internet e riprova."; }
        public static string GetString436() { return "Português"; }
        public static string GetString437() { return "Download a partir do CDN oficial da NorviVan"; }
        public static string GetString438() { return "Cada arquivo é verificado com SHA-256"; }
        public static string GetString439() { return "Downloads interrompidos continuam de onde pararam"; }
        public static string GetString440() { return "Instalar NorviVan"; }
        public static string GetString441() { return "Instalar RenreTor"; }
        public static string GetString442() { return "Fechar"; }
        public static string GetString443() { return "Pronto para instalar."; }
        public static string GetString444() { return "Baixando e instalando…"; }
        public static string GetString445() { return "Finalizando…"; }
        public static string GetString446() { return "Extraindo…"; }
        public static string GetString447() { return "Instalação cancelada."; }
        public static string GetString448() { return "Cancelando…"; }
        public static string GetString449() { return "A instalação falhou."; }
        public static string GetString450() { return "Instalação concluída"; }
        public static string GetString451() { return "Não foi possível contactar o servidor de download. Verifique sua conexão com a Internet e tente novamente."; }
        public static string GetString452() { return "Nederlands"; }
        public static string GetString453() { return "Gratis offline loader voor FoxFlash"; }
        public static string GetString454() { return "Download van het officiële NorviVan-CDN"; }
        public static string GetString455() { return "Elk bestand wordt met SHA-256 gecontroleerd"; }
        public static string GetString456() { return "Onderbroken downloads gaan verder waar ze stopten"; }
        public static string GetString457() { return "NorviVan installeren"; }
        public static string GetString458() { return "RenreTor installeren"; }
        public static string GetString459() { return "Installeren"; }
        public static string GetString460() { return "Annuleren"; }
        public static string GetString461() { return "Opnieuw installeren"; }
        public static string GetString462() { return "Sluiten"; }
        public static string GetString463() { return "Klaar om te installeren."; }
        public static string GetString464() { return "Downloaden en installeren…"; }
        public static string GetString465() { return "Afronden…"; }
        public static string GetString466() { return "Uitpakken…"; }
        public static string GetString467() { return "Installatie geannuleerd."; }
        public static string GetString468() { return "Bezig met annuleren…"; }
        public static string GetString469() { return "De installatie is mislukt."; }
        public static string GetString470() { return "Installatie voltooid"; }
        public static string GetString471() { return "De downloadserver is niet bereikbaar. Controleer uw internetverbinding en probeer het opnieuw."; }
        public static string GetString472() { return "Polski"; }
        public static string GetString473() { return "Darmowy loader offline dla FoxFlash"; }
        public static string GetString474() { return "Pobieranie z oficjalnego CDN NorviVan"; }
        public static string GetString475() { return "Każdy plik jest sprawdzany przez SHA-256"; }
        public static string GetString476() { return "Przerwane pobieranie jest wznawiane od miejsca zatrzymania"; }
        public static string GetString477() { return "Zainstaluj NorviVan"; }
        public static string GetString478() { return "Zainstaluj RenreTor"; }
        public static string GetString479() { return "Zainstaluj"; }
        public static string GetString480() { return "Anuluj"; }
        public static string GetString481() { return "Zainstaluj ponownie"; }
        public static string GetString482() { return "Zamknij"; }
        public static string GetString483() { return "Gotowe do instalacji."; }
        public static string GetString484() { return "Pobieranie i instalowanie…"; }
        public static string GetString485() { return "Kończenie…"; }
        public static string GetString486() { return "Rozpakowywanie…"; }
        public static string GetString487() { return "Instalacja anulowana."; }
        public static string GetString488() { return "Anulowanie…"; }
        public static string GetString489() { return "Instalacja nie powiodła się."; }
        public static string GetString490() { return "Instalacja zakończona"; }
        public static string GetString491() { return "Nie można połączyć się z serwerem pobierania. Sprawdź połączenie z Internetem i spróbuj ponownie."; }
        public static string GetString492() { return "Русский"; }
        public static string GetString493() { return "Each file is verified with SHA-256"; }
        public static string GetString494() { return "Interrupted downloads are resumed"; }
        public static string GetString495() { return "The installation was cancelled."; }
        public static string GetString496() { return "Installation failed."; }
        public static string GetString497() { return "Installation complete."; }
        public static string GetString498() { return "Türkçe"; }
        public static string GetString499() { return "Resmi NorviVan CDN’inden indirme"; }
        public static string GetString500() { return "Her dosya SHA-256 ile doğrulanır"; }
        public static string GetString501() { return "Kesilen indirmeler kaldığı yerden devam eder"; }
        public static string GetString502() { return "NorviVan’ı yükle"; }
        public static string GetString503() { return "RenreTor’u yükle"; }
        public static string GetString504() { return "Yükle"; }
        public static string GetString505() { return "İptal"; }
        public static string GetString506() { return "Yeniden yükle"; }
        public static string GetString507() { return "Kapat"; }
        public static string GetString508() { return "Yüklemeye hazır."; }
        public static string GetString509() { return "İndiriliyor ve yükleniyor…"; }
        public static string GetString510() { return "Tamamlanıyor…"; }
        public static string GetString511() { return "Ayıklanıyor…"; }
        public static string GetString512() { return "Yükleme iptal edildi."; }
        public static string GetString513() { return "İptal ediliyor…"; }
        public static string GetString514() { return "Yükleme başarısız oldu."; }
        public static string GetString515() { return "Yükleme tamamlandı"; }
        public static string GetString516() { return "İndirme sunucusuna ulaşılamadı. İnternet bağlantınızı kontrol edip tekrar deneyin."; }
        public static string GetString517() { return "中文"; }
        public static string GetString518() { return "日本語"; }
    }
}
