@echo off
rem Stand-in for the deployment's key-import step (not the original file): it imports the
rem mygiro_normal secret key ring into GnuPG. The program only checks that this file exists
rem (GPGPath + ImportSECRING.bat) to show "Open File" on the DuitNow AutoDebit report.
rem Here the key pair is made by make-test-key.sh instead.
"%~dp0gpg.exe" --import "%~dp0secring.gpg"
